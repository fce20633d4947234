// Stands in for Xamarin.FFImageLoading.Forms: CachedImage is a Forms Image with the loader settings
// the views set. The settings keep their values; loading and caching are left to whatever shows the
// Image.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleHeightProperty =
            BindableProperty.Create(nameof(DownsampleHeight), typeof(double), typeof(CachedImage), 0d);

        public static readonly BindableProperty DownsampleUseDipUnitsProperty =
            BindableProperty.Create(nameof(DownsampleUseDipUnits), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty FadeAnimationEnabledProperty =
            BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(CachedImage), true);

        public double DownsampleHeight
        {
            get => (double)GetValue(DownsampleHeightProperty);
            set => SetValue(DownsampleHeightProperty, value);
        }

        public bool DownsampleUseDipUnits
        {
            get => (bool)GetValue(DownsampleUseDipUnitsProperty);
            set => SetValue(DownsampleUseDipUnitsProperty, value);
        }

        public bool FadeAnimationEnabled
        {
            get => (bool)GetValue(FadeAnimationEnabledProperty);
            set => SetValue(FadeAnimationEnabledProperty, value);
        }
    }
}

namespace FFImageLoading.Forms.Args
{
    // Only imported (unused) by PartnerHomepageView.xaml.cs; the namespace has to exist for that using.
    internal static class NamespaceMarker
    {
    }
}
