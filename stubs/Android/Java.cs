// Stands in for the Java side of Mono.Android: Java.Lang.Object (the base of Android's objects and of
// the listeners the app implements), the system clock and java.util.Locale.
using System;
using System.Globalization;

namespace Java.Lang
{
    public class Object
    {
        /// <summary>The object's class, named after its .NET type.</summary>
        public Class Class => new Class(GetType().FullName);
    }

    public sealed class Class
    {
        internal Class(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class JavaSystem
    {
        /// <summary>Milliseconds since 1970-01-01 UTC, from the machine's clock.</summary>
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public Locale(string language, string country)
        {
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public string Language { get; }

        public string Country { get; }

        /// <summary>The locale of a .NET culture: en-AU gives language en, country AU.</summary>
        internal static Locale From(CultureInfo culture)
        {
            var parts = culture.Name.Split('-');
            return new Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1] : string.Empty);
        }

        public override bool Equals(object obj)
        {
            return obj is Locale other && other.Language == Language && other.Country == Country;
        }

        public override int GetHashCode()
        {
            return (Language + "_" + Country).GetHashCode();
        }

        public override string ToString()
        {
            return Country.Length == 0 ? Language : Language + "_" + Country;
        }
    }
}
