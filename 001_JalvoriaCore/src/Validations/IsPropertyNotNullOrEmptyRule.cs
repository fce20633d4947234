/*
 * Passes when the property named by Property (read by reflection on the value, e.g. "Key" of a
 * picked KeyValuePair) is there: a string that is not empty or blank, or any other non-null
 * value. A null value or an unknown property fails.
 */
using System.Reflection;

namespace Jalvoria.Core.Validations
{
    public class IsPropertyNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public string Property { get; set; }

        public bool Check(T value)
        {
            if (value == null || string.IsNullOrEmpty(Property))
            {
                return false;
            }

            var propertyInfo = value.GetType().GetRuntimeProperty(Property);

            if (propertyInfo == null)
            {
                return false;
            }

            var propertyValue = propertyInfo.GetValue(value);

            if (propertyValue is string text)
            {
                return !string.IsNullOrWhiteSpace(text);
            }

            return propertyValue != null;
        }
    }
}
