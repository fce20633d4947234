/*
 * A Xamarin.Forms DatePicker that also carries a placeholder string and a birth-date flag.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Renderers
{
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty EnterTextProperty = BindableProperty.Create(
        propertyName: "Placeholder",
        returnType: typeof(string),
        declaringType: typeof(CustomDatePicker),
        defaultValue: null);

        public string Placeholder
        {
            get => (string)GetValue(EnterTextProperty);
            set => SetValue(EnterTextProperty, value);
        }

        public static BindableProperty IsBirthDateProperty =
            BindableProperty.Create(nameof(IsBirthDate), typeof(bool),
                typeof(CustomDatePicker), false);

        /// <summary>
        /// Reads and writes IsBirthDateProperty, so bindings and styles can set it, and it is false
        /// until something sets it.
        /// </summary>
        public bool IsBirthDate
        {
            get => (bool)GetValue(IsBirthDateProperty);
            set => SetValue(IsBirthDateProperty, value);
        }
    }
}
