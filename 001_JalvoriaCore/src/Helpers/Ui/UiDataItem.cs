/*
 * Describes one selectable UI item with text, an icon or image, a navigation target and an item
 * type. Only Selected is backed by a BindableProperty, so only selection changes notify bindings;
 * the other properties are plain auto-properties.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers.Ui
{
    public class UiDataItem : BindableObject
    {
        /// <summary>
        /// Registers Selected with a default of false. Bindings that do not name a mode use OneWay.
        /// </summary>
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(
            nameof(Selected),
            typeof(bool),
            typeof(UiDataItem),
            false,
            BindingMode.OneWay);

        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public string Badge { get; set; } = string.Empty;

        public string Icon { get; set; } = string.Empty;

        public Color BackgroundColor { get; set; } = Color.White;

        public string Image { get; set; } = string.Empty;

        public UiDataItem()
        {
        }

        public bool IsLanding { get; set; }

        public bool IsModal { get; set; }

        public bool ShowIcon { get; set; } = false;

        public System.Type PageType { get; set; }

        public object Parameter { get; set; }

        public bool ShowImage { get; set; } = false;

        /// <summary>
        /// Goes through GetValue and SetValue so that Xamarin.Forms raises property changes and
        /// bound views update.
        /// </summary>
        public bool Selected
        {
            get
            {
                return (bool)this.GetValue(SelectedProperty);
            }

            set
            {
                this.SetValue(SelectedProperty, value);
            }
        }

        public UiDataItemType ItemType { get; set; }
    }
}
