/*
 * Passes when the value's text looks like one e-mail address: something before a single @, and a
 * domain with at least one dot, with no spaces. Surrounding blanks are ignored.
 */
using System.Text.RegularExpressions;

namespace Jalvoria.Core.Validations
{
    public class IsEmailValidRule<T> : IValidationRule<T>
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            var text = value?.ToString()?.Trim();

            return !string.IsNullOrEmpty(text) && EmailRegex.IsMatch(text);
        }
    }
}
