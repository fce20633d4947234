// Stands in for the UXDivers Grial UI kit: the localization part. TranslateExtension ({grial:Translate Key})
// gives a Binding to the string the app registers as Application.Current.Resources["DefaultStringResources"]
// (a ResX designer class), CultureChangeNotifier tells listeners when the culture changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    #region TranslateExtension

    /// <summary>
    /// Markup extension that binds a property to the localized string of Key; the binding follows
    /// culture changes made through CultureChangeNotifier.SetCulture.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class TranslateExtension : IMarkupExtension<Binding>
    {
        public string Key { get; set; }

        public IValueConverter Converter { get; set; }

        public Binding ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding($"[{Key}]", BindingMode.OneWay, Converter, source: TranslationSource.Instance);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    /// <summary>
    /// The binding source of every TranslateExtension: its indexer looks a key up in the app's string
    /// resources and returns the key itself when there is no such string.
    /// </summary>
    internal sealed class TranslationSource : INotifyPropertyChanged
    {
        public const string ResourcesKey = "DefaultStringResources";

        public static TranslationSource Instance { get; } = new TranslationSource();

        public event PropertyChangedEventHandler PropertyChanged;

        private TranslationSource()
        {
        }

        public string this[string key]
        {
            get { return Translate(key); }
        }

        public static string Translate(string key)
        {
            if (string.IsNullOrEmpty(key) || Application.Current == null
                || !Application.Current.Resources.TryGetValue(ResourcesKey, out var strings) || strings == null)
            {
                return key;
            }

            var property = strings.GetType().GetProperty(
                "ResourceManager", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            var manager = property?.GetValue(null) as ResourceManager;
            return manager?.GetString(key, CultureInfo.CurrentUICulture) ?? key;
        }

        internal void Refresh()
        {
            // An empty name makes every binding on this source read its value again.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }

    #endregion

    #region Culture change

    public class CultureChangeEventArgs : EventArgs
    {
        public CultureChangeEventArgs(CultureInfo newCulture)
        {
            NewCulture = newCulture;
        }

        public CultureInfo NewCulture { get; }
    }

    /// <summary>
    /// Each instance raises CultureChanged when SetCulture changes the app's culture. Instances are
    /// held weakly, so a notifier lives as long as its owner keeps it.
    /// </summary>
    public class CultureChangeNotifier
    {
        private static readonly List<WeakReference<CultureChangeNotifier>> Notifiers =
            new List<WeakReference<CultureChangeNotifier>>();

        public CultureChangeNotifier()
        {
            lock (Notifiers)
            {
                Notifiers.Add(new WeakReference<CultureChangeNotifier>(this));
            }
        }

        public event EventHandler<CultureChangeEventArgs> CultureChanged;

        /// <summary>
        /// Makes culture the current (UI) culture, refreshes every translated binding and tells the
        /// live notifiers.
        /// </summary>
        public static void SetCulture(CultureInfo culture)
        {
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            TranslationSource.Instance.Refresh();

            var live = new List<CultureChangeNotifier>();
            lock (Notifiers)
            {
                Notifiers.RemoveAll(reference => !reference.TryGetTarget(out _));
                foreach (var reference in Notifiers)
                {
                    if (reference.TryGetTarget(out var notifier))
                    {
                        live.Add(notifier);
                    }
                }
            }

            var args = new CultureChangeEventArgs(culture);
            foreach (var notifier in live)
            {
                notifier.CultureChanged?.Invoke(notifier, args);
            }
        }
    }

    #endregion
}
