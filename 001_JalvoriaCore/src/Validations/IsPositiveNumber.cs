/*
 * Passes when the value's text is a number above zero, read with the current culture (the way
 * the form fields' text is parsed elsewhere). An empty value fails.
 */
using System.Globalization;

namespace Jalvoria.Core.Validations
{
    public class IsPositiveNumber<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return double.TryParse(value?.ToString(), NumberStyles.Float, CultureInfo.CurrentCulture, out var number)
                && number > 0;
        }
    }
}
