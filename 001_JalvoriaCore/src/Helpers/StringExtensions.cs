/*
 * String extension methods that parse numbers leniently, returning a default chosen by the caller
 * instead of throwing when parsing fails.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers
{
    internal static class StringExtensions
    {
        public static int ToInt(this string numero, int defVal = 0)
        {
            int intRes;
            // TryParse uses the current culture and fails on null, empty, non-numeric or
            // out-of-range input; for example "abc" and "3000000000" both give defVal.
            if (!int.TryParse(numero, out intRes))
                intRes = defVal;
            return intRes;
        }

        public static double ToDbl(this string numero, double defVal = 0)
        {
            if (string.IsNullOrWhiteSpace(numero))
                return defVal;
            var style = NumberStyles.Float;
            var culture = CultureInfo.CreateSpecificCulture("it-IT");
            double dblRes;
            // Dots become commas, and the Italian culture reads the comma as the decimal
            // separator, so "3.5" and "3,5" both give 3.5; Float style allows no group separators,
            // so "1,234.5" becomes "1,234,5" and yields defVal.
            var converted = double.TryParse(numero.Replace(".", ","), style, culture, out dblRes);
            if (!converted)
            {
                dblRes = defVal;
            }

            return dblRes;
        }
    }
}
