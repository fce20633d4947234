/*
 * A reusable header view with two bindable string properties, Text and IconText. Each property's
 * change callback copies the new value straight into a child element from the XAML, so bindings
 * update what is shown with no extra code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    public partial class SocialHeaderTemplate : ContentView
    {
        /// <summary>
        /// The change callback casts the bindable to this class and writes to HeaderLabel.
        /// </summary>
        public static BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(SocialHeaderTemplate), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {
                ((SocialHeaderTemplate)bindable).HeaderLabel.Text = (string)newValue;
            });

        public static BindableProperty IconTextProperty =
            BindableProperty.Create("IconText", typeof(string), typeof(SocialHeaderTemplate), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => {
                ((SocialHeaderTemplate)bindable).HeaderIcon.Text = (string)newValue;
            });

        public SocialHeaderTemplate()
        {
            // InitializeComponent creates HeaderLabel and HeaderIcon, which the change callbacks
            // use.
            InitializeComponent();
        }

        /// <summary>
        /// The getter and setter go through GetValue and SetValue, so bindings and direct sets
        /// share one stored value and both trigger the callback.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string IconText
        {
            get { return (string)GetValue(IconTextProperty); }
            set { SetValue(IconTextProperty, value); }
        }
    }
}
