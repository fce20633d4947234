/*
 * Swaps the Grial theme dictionary in the application resources and keeps the status bar and the
 * iOS navigation bar text in step with a page's background colour. SetTheme works on the main
 * thread: it removes the first merged dictionary that AvailableThemes recognises and adds a fresh
 * one for the chosen theme. CheckStatusBarColour maps a page background to a status bar colour
 * through resource keys. It caches the last background and status bar colours in two static
 * fields, so the platform call is made only when the colour changes.
 */
using System.Collections.Generic;
using Jalvoria.Core.Interfaces;
using Jalvoria.Core.Views.Navigation;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers
{
    public static class ThemeHelper
    {
        /// <summary>
        /// Both start as Red, so the first CheckStatusBarColour call with any other colour goes
        /// through the mapping.
        /// </summary>
        public static Color CurrentBackgroundColor = Color.Red;
        public static Color CurrentStatusbarColor = Color.Red;

        public static void SetTheme(Theme theme)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Remove the current theme if there is one
                RemoveThemeDictionaries();

                var def = AvailableThemes.Find(theme).CreateDictionary();
                Application.Current.Resources.MergedDictionaries.Add(def);
            });
        }

        public static Color GetDefaultStatusBarColour()
        {
            var dictionary = (ResourceDictionary)Application.Current.Resources;

            return (Color)dictionary["PageBackgroundStartBackgroundColor"];
        }

        public static void CheckStatusBarColour(Color backgroundColor)
        {
            // A background equal to BasePageColor3 or BasePageColor2 keeps that colour for the
            // status bar, and BasePageColor maps to PageBackgroundStartBackgroundColor. Any other
            // colour is used as it is, with isDark false.
            if (CurrentBackgroundColor != backgroundColor || CurrentStatusbarColor != backgroundColor)
            {
                var dictionary = (ResourceDictionary)Application.Current.Resources;

                var statusBarColour = (Color)dictionary["PageBackgroundStartBackgroundColor"];

                var isDark = true;

                if (backgroundColor == (Color)dictionary["BasePageColor3"])
                {
                    statusBarColour = (Color)dictionary["BasePageColor3"];
                    isDark = true;
                }
                else if (backgroundColor == (Color)dictionary["BasePageColor2"])
                {
                    statusBarColour = (Color)dictionary["BasePageColor2"];
                    isDark = true;
                }
                else if (backgroundColor == (Color)dictionary["BasePageColor"])
                {
                    statusBarColour = (Color)dictionary["PageBackgroundStartBackgroundColor"];
                    isDark = true;
                }
                else
                {
                    statusBarColour = backgroundColor;
                    isDark = false;
                }

                CurrentBackgroundColor = backgroundColor;

                if (CurrentStatusbarColor != statusBarColour)
                {
                    DependencyService.Get<IEnvironment>()?.SetStatusBarColor(statusBarColour, isDark);

                    CurrentStatusbarColor = statusBarColour;
                }

                // On iOS the navigation bar text is black when isDark is true and white otherwise;
                // this runs even when the status bar colour did not change.
                if (Device.RuntimePlatform == "iOS")
                {
                    var nav = Application.Current.MainPage as CustomNavigationView;
                    if (nav != null)
                    {
                        if (isDark)
                        {
                            nav.BarTextColor = Color.Black;
                        }
                        else
                        {
                            nav.BarTextColor = Color.White;
                        }
                    }
                }
            }
        }

        private static void RemoveThemeDictionaries()
        {
            var dictionaries = Application.Current.Resources.MergedDictionaries;
            if (dictionaries != null)
            {
                ResourceDictionary themeResourceDictionary = null;
                foreach (var dict in dictionaries)
                {
                    if (AvailableThemes.IsTheme(dict))
                    {
                        themeResourceDictionary = dict;
                        break;
                    }
                }

                // The removal happens after the loop because standard .NET collections do not
                // allow changes while a foreach is enumerating them.
                if (themeResourceDictionary != null)
                {
                    dictionaries.Remove(themeResourceDictionary);
                }
            }
        }
    }
}
