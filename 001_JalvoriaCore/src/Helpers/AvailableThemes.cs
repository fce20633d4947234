/*
 * Catalogue of the themes the app can switch to. Each entry pairs a Theme id with display text, a
 * thumbnail name, four preview colours and the ResourceDictionary type that holds its resources.
 * The list is built lazily on the first access to All and kept in a static field until ResetThemes
 * clears it. Lookups go either from a Theme id to its description, or from a live
 * ResourceDictionary back to its description by exact runtime type, which is how ThemeHelper finds
 * the theme currently merged into the application resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers
{
    public static class AvailableThemes
    {
        private static List<ThemeDescription> _All;

        public static List<ThemeDescription> All
        {
            get
            {
                // Built once; every later access returns the same list instance until ResetThemes
                // sets the field back to null.
                if (_All == null)
                {
                    _All = new List<ThemeDescription>
                    {
                        new ThemeDescription(Theme.Jalvoria, "Jalvoria Theme", "Theme for Jalvoria app", "light_theme_thumbnail.png", typeof(JalvoriaTheme), Color.FromHex("#C8DDF0"), Color.FromHex("#5D30F3"), Color.FromHex("#FFFFFF"), Color.FromHex("#666666")),
                        new ThemeDescription(Theme.TORMETO, "TORMETO Theme", "Theme for TORMETO app", "light_theme_thumbnail.png", typeof(TORMETOTheme), Color.FromHex("#C8DDF0"), Color.FromHex("#5D30F3"), Color.FromHex("#FFFFFF"), Color.FromHex("#666666")),
                        new ThemeDescription(Theme.Study, "Study Theme", "Theme for study app", "light_theme_thumbnail.png", typeof(StudyTheme), Color.FromHex("#C8DDF0"), Color.FromHex("#5D30F3"), Color.FromHex("#FFFFFF"), Color.FromHex("#666666")),
                        new ThemeDescription(Theme.Light, "Light Theme", "Make your eyes cry of happiness!", "light_theme_thumbnail.png", typeof(LightTheme), Color.FromHex("#F8036C"), Color.FromHex("#5D30F3"), Color.FromHex("#FFFFFF"), Color.FromHex("#666666")),
                        new ThemeDescription(Theme.Dark, "Dark Theme", "Professional look for your screens.", "dark_theme_thumbnail.png", typeof(DarkTheme), Color.FromHex("#659AEA"), Color.FromHex("#39CFE2"), Color.FromHex("#37374B"), Color.FromHex("#C8C8D4")),
                        new ThemeDescription(Theme.Blackboard, "Blackboard Theme", "Get a clean view of Grial layouts.", "corporate_theme_thumbnail.png", typeof(BlackboardTheme), Color.FromHex("#8194BA"), Color.FromHex("#A7A7A7"), Color.FromHex("#37374B"), Color.FromHex("#E8E8F5")),
                        new ThemeDescription(Theme.BlackSun, "Black Sun Theme", "A chill vibe for your app.", string.Empty, typeof(BlackSunTheme), Color.FromHex("#E76745"), Color.FromHex("#3E5276"), Color.FromHex("#24272D"), Color.FromHex("#CED4E8")),
                        new ThemeDescription(Theme.Haze, "Haze Theme", "Natural look of Grial layouts.", string.Empty, typeof(HazeTheme), Color.FromHex("#85AF4B"), Color.FromHex("#F2B342"), Color.FromHex("#FFFFFF"), Color.FromHex("#4C5666")),
                        new ThemeDescription(Theme.CabernetLight, "Cabernet Light Theme", "The delicate choice for your app.", string.Empty, typeof(CabernetLightTheme), Color.FromHex("#C51C5D"), Color.FromHex("#670228"), Color.FromHex("#FFFFFF"), Color.FromHex("#4C4A4B"))
                    };
                }

                return _All;
            }
        }

        /// <summary>
        /// Returns the first description with this id, or null when none matches.
        /// </summary>
        public static ThemeDescription Find(Theme theme)
        {
            return All.FirstOrDefault(x => x.Id == theme);
        }

        /// <summary>
        /// Matches by exact runtime type, so a dictionary whose type is a subclass of a theme type
        /// is not recognised as that theme.
        /// </summary>
        public static ThemeDescription Find(ResourceDictionary dictionary)
        {
            return All.FirstOrDefault(x => x.Matches(dictionary));
        }

        public static bool IsTheme(ResourceDictionary dictionary)
        {
            return Find(dictionary) != null;
        }

        /// <summary>
        /// Only drops the cache; the next read of All builds new ThemeDescription objects.
        /// </summary>
        public static void ResetThemes()
        {
            _All = null;
        }

        public class ThemeDescription
        {
            public ThemeDescription(Theme id, string name, string description, string image, Type dicctionaryType, Color color0, Color color1, Color color2, Color color3)
            {
                Id = id;
                Name = name;
                Description = description;
                Image = image;
                Color0 = color0;
                Color1 = color1;
                Color2 = color2;
                Color3 = color3;
                DicctionaryType = dicctionaryType;
            }

            public Theme Id { get; }

            public string Name { get; }

            public string Description { get; }

            /// <summary>
            /// Three of the catalogue entries pass string.Empty here.
            /// </summary>
            public string Image { get; }

            /// <summary>
            /// The four preview colours are passed straight through from the catalogue entries; the
            /// class itself gives them no roles.
            /// </summary>
            public Color Color0 { get; }

            public Color Color1 { get; }

            public Color Color2 { get; }

            public Color Color3 { get; }

            public Type DicctionaryType { get; }

            public bool Matches(ResourceDictionary d)
            {
                return d.GetType() == DicctionaryType;
            }

            /// <summary>
            /// Creates a new instance through the type's parameterless constructor on every call,
            /// so each SetTheme adds a fresh dictionary. The as cast gives null if the type is not
            /// a ResourceDictionary.
            /// </summary>
            public ResourceDictionary CreateDictionary()
            {
                return Activator.CreateInstance(DicctionaryType) as ResourceDictionary;
            }
        }
    }
}
