/*
 * Stateless string and URL utilities: reading and adding query parameters, masking e-mail
 * addresses, stripping characters from input and drawing random integers. Only the Random field is
 * shared between calls.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Net.Mail;

namespace Jalvoria.Core.Helpers
{
    public static class GenericHelper
    {
        public static string GetQueryStringParam(string uri, string key)
        {
            var value = string.Empty;
            // Each match captures a name and a value that follow ? or &, and the value stops at &,
            // = or #. Both parts are unescaped, and when a name repeats, as in "?a=1&a=2", the
            // first value is kept.
            var parameters = Regex.Matches(uri, @"[\?&](([^&=]+)=([^&=#]*))")
            .Cast<Match>()
            .GroupBy(m => Uri.UnescapeDataString(m.Groups[2].Value))
            .ToDictionary(
                g => g.Key,
                g => Uri.UnescapeDataString(g.First().Groups[3].Value)
            );
            // The exact name is tried first, then its lowercase form: key "Id" finds "?id=5", but
            // key "id" does not find "?Id=5". A miss returns an empty string.
            if (parameters.ContainsKey(key))
            {
                value = parameters[key];
            }
            else if (parameters.ContainsKey(key.ToLower()))
            {
                value = parameters[key.ToLower()];
            }
            return value;
        }

        public static string AddUrlParameter(string url, string paramName, string paramValue)
        {
            // UriBuilder throws on text it cannot parse. An existing parameter with the same name
            // is replaced rather than duplicated.
            var uriBuilder = new UriBuilder(url);
            var r = HttpUtility.ParseQueryString(uriBuilder.Query);
            r[paramName] = paramValue;
            uriBuilder.Query = r.ToString();

            return uriBuilder.Uri.ToString();
        }

        private static Random random = new Random();

        public static string HideEmailAddress(string email)
        {
            var searchString = @"(?<=[\w]{1})[\w-\._\+%]*(?=[\w]{1}@)";

            var result = Regex.Replace(email, searchString,
                                        m => new string('*', m.Length));

            return result;
        }

        public static string CleanInput(string strIn)
        {
            // Replace invalid characters with empty strings.
            try
            {
                return Regex.Replace(strIn,
                      @"[^\w\.-]", "",
                      RegexOptions.None, TimeSpan.FromSeconds(1.5));
            }
            // If we timeout when replacing invalid characters, 
            // we should return Empty.
            catch (RegexMatchTimeoutException)
            {
                return String.Empty;
            }
        }

        public static int GetRandomNumber(int minValue, int maxValue)
        {
            // maxValue is exclusive: (1, 5) yields 1 to 4. Next throws when minValue exceeds
            // maxValue.
            return random.Next(minValue, maxValue);
        }
    }
}
