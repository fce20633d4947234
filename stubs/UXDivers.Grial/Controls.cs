// Stands in for the UXDivers Grial UI kit: the plain controls. CardView is a Grid with card looks,
// Checkbox the base of the app's CustomCheckbox, GrialNavigationBar a view that takes the colour and
// gradient of the NavigationPage it is shown in, VideoPlayer the properties its Style sets.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// The Grial CardView draws its rounded corners and shadow from CornerRadius, HasShadow,
    /// ShadowSize and ShadowOpacity, while in this stub those properties only keep their values and
    /// the view lays out as a plain Grid.
    /// </summary>
    public class CardView : Grid
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CardView), 0d);

        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(CardView), true);

        public static readonly BindableProperty ShadowSizeProperty =
            BindableProperty.Create(nameof(ShadowSize), typeof(float), typeof(CardView), 0f);

        public static readonly BindableProperty ShadowOpacityProperty =
            BindableProperty.Create(nameof(ShadowOpacity), typeof(float), typeof(CardView), 0f);

        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }

        public float ShadowSize { get => (float)GetValue(ShadowSizeProperty); set => SetValue(ShadowSizeProperty, value); }

        public float ShadowOpacity { get => (float)GetValue(ShadowOpacityProperty); set => SetValue(ShadowOpacityProperty, value); }
    }

    /// <summary>
    /// Only derived from (Jalvoria.Core.Controls.CustomCheckbox); no member of it is used.
    /// </summary>
    public class Checkbox : ContentView
    {
    }

    /// <summary>
    /// A bar-sized view painted like the bar of the NavigationPage above it: its BarBackgroundColor
    /// and its GrialNavigationPage.BarBackground gradient.
    /// </summary>
    public class GrialNavigationBar : ContentView
    {
        public static readonly BindableProperty UseNavigationPageBarBackgroundColorProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundColor), typeof(bool), typeof(GrialNavigationBar), false,
                propertyChanged: (bindable, oldValue, newValue) => ((GrialNavigationBar)bindable).Follow(
                    BackgroundColorProperty, (bool)newValue, nameof(NavigationPage.BarBackgroundColor), null));

        public static readonly BindableProperty UseNavigationPageBarBackgroundGradientProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundGradient), typeof(bool), typeof(GrialNavigationBar), false,
                propertyChanged: (bindable, oldValue, newValue) => ((GrialNavigationBar)bindable).Follow(
                    global::UXDivers.Grial.Effects.BackgroundGradientProperty, (bool)newValue, ".", new BarBackgroundConverter()));

        public bool UseNavigationPageBarBackgroundColor
        {
            get => (bool)GetValue(UseNavigationPageBarBackgroundColorProperty);
            set => SetValue(UseNavigationPageBarBackgroundColorProperty, value);
        }

        public bool UseNavigationPageBarBackgroundGradient
        {
            get => (bool)GetValue(UseNavigationPageBarBackgroundGradientProperty);
            set => SetValue(UseNavigationPageBarBackgroundGradientProperty, value);
        }

        private void Follow(BindableProperty property, bool follow, string path, IValueConverter converter)
        {
            if (follow)
            {
                var page = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(NavigationPage));
                SetBinding(property, new Binding(path, BindingMode.OneWay, converter, source: page));
            }
            else
            {
                RemoveBinding(property);
            }
        }

        private sealed class BarBackgroundConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is BindableObject page ? GrialNavigationPage.GetBarBackground(page) : null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Only styled in XAML (VideoPlayerResources.xaml); no page shows one, so it plays nothing.
    /// </summary>
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SkinTemplateProperty =
            BindableProperty.Create(nameof(SkinTemplate), typeof(ControlTemplate), typeof(VideoPlayer), null);

        public static readonly BindableProperty ErrorTemplateProperty =
            BindableProperty.Create(nameof(ErrorTemplate), typeof(ControlTemplate), typeof(VideoPlayer), null);

        public static readonly BindableProperty LoadingSpinnerColorProperty =
            BindableProperty.Create(nameof(LoadingSpinnerColor), typeof(Color), typeof(VideoPlayer), Color.Default);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), false);

        public static readonly BindableProperty IsMutedProperty =
            BindableProperty.Create(nameof(IsMuted), typeof(bool), typeof(VideoPlayer), false);

        public static readonly BindableProperty RepeatProperty =
            BindableProperty.Create(nameof(Repeat), typeof(bool), typeof(VideoPlayer), false);

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(VideoPlayer), Aspect.AspectFit);

        public ControlTemplate SkinTemplate { get => (ControlTemplate)GetValue(SkinTemplateProperty); set => SetValue(SkinTemplateProperty, value); }

        public ControlTemplate ErrorTemplate { get => (ControlTemplate)GetValue(ErrorTemplateProperty); set => SetValue(ErrorTemplateProperty, value); }

        public Color LoadingSpinnerColor { get => (Color)GetValue(LoadingSpinnerColorProperty); set => SetValue(LoadingSpinnerColorProperty, value); }

        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }

        public bool IsMuted { get => (bool)GetValue(IsMutedProperty); set => SetValue(IsMutedProperty, value); }

        public bool Repeat { get => (bool)GetValue(RepeatProperty); set => SetValue(RepeatProperty, value); }

        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
    }
}
