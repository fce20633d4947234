/*
 * Toolbar item that adds itself to, or removes itself from, the ToolbarItems of the page held in
 * Parent whenever IsVisible changes. While Parent is null, visibility changes do nothing. The
 * constructor schedules one late call to the change handler, so a value set before Parent was
 * assigned still takes effect.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class CustomToolbarItem : ToolbarItem
    {
        public CustomToolbarItem() : base()
        {
            InitVisibility();
        }

        /// <summary>
        /// This is async void and the constructor does not await it. After 100 ms it reapplies the
        /// current IsVisible, so with the default false the item is removed if it is present.
        /// </summary>
        async void InitVisibility()
        {
            //Let's ensure that the binding is evaluated in case there is a Trigger
            await Task.Delay(100);
            OnIsVisibleChanged(this, false, IsVisible);
        }

        public ContentPage Parent { get; set; }

        public static BindableProperty IsVisibleProperty = BindableProperty.Create<CustomToolbarItem, bool>(
            p => p.IsVisible,
            false,
            propertyChanged: OnIsVisibleChanged);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        static void OnIsVisibleChanged(BindableObject bindable, bool oldvalue, bool newvalue)
        {
            if ((bindable as CustomToolbarItem).Parent == null)
                return;

            var toolbarItems = ((bindable as CustomToolbarItem).Parent as Page).ToolbarItems;
            // The Contains checks keep the list free of duplicates: showing the item twice adds it
            // once, and hiding an absent item does nothing.
            if (newvalue)
            {
                if (!toolbarItems.Contains(bindable as ToolbarItem))
                {
                    toolbarItems.Add(bindable as ToolbarItem);
                }
            }
            else
            {
                if (toolbarItems.Contains(bindable as ToolbarItem))
                {
                    toolbarItems.Remove(bindable as ToolbarItem);
                }
            }
        }
    }
}
