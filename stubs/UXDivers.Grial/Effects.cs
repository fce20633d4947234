// Stands in for the UXDivers Grial UI kit: the attached properties (Effects, EntryProperties,
// PickerProperties, GrialNavigationPage), the gradients, and the enums they take. The properties keep
// their values; drawing gradients, corners and safe-area padding is the platform's part, absent here.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    #region Enums

    /// <summary>
    /// Sides of the iOS safe area that a page turns into padding. XAML writes names ("Top, Bottom"),
    /// names of combinations ("Both") and numbers ("5" = Left | Right).
    /// </summary>
    [Flags]
    [TypeConverter(typeof(IOSSafeAreaTypeConverter))]
    public enum IOSSafeArea
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        Both = Top | Bottom,

        /// <summary>Written by one tab page (LabTestMenuView); kept as a flag of its own.</summary>
        SelectedTab = 16
    }

    public class IOSSafeAreaTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            // Enum.Parse takes member names, comma-separated lists of them and numbers.
            return (IOSSafeArea)Enum.Parse(typeof(IOSSafeArea), value, true);
        }
    }

    public enum BorderStyle
    {
        Line,
        RoundRect,
        Rounded,
        Lozenge,
        ShowBorderAndDivider
    }

    #endregion

    #region Gradients

    [ContentProperty(nameof(Colors))]
    public class LinearGradient : BindableObject
    {
        public static readonly BindableProperty AngleProperty =
            BindableProperty.Create(nameof(Angle), typeof(double), typeof(LinearGradient), 0d);

        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }

        public IList<GradientColor> Colors { get; } = new List<GradientColor>();
    }

    public class GradientColor : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(GradientColor), Color.Default);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(double), typeof(GradientColor), 0d);

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(GradientColor), 1d);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double Position
        {
            get => (double)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }
    }

    #endregion

    #region Attached properties

    public static class Effects
    {
        public static readonly BindableProperty ApplyIOSSafeAreaAsPaddingProperty =
            BindableProperty.CreateAttached("ApplyIOSSafeAreaAsPadding", typeof(IOSSafeArea), typeof(Effects), default(IOSSafeArea));

        public static readonly BindableProperty IOSSafeAreaTopSizeProperty =
            BindableProperty.CreateAttached("IOSSafeAreaTopSize", typeof(double?), typeof(Effects), null);

        public static readonly BindableProperty IOSSafeAreaBottomSizeProperty =
            BindableProperty.CreateAttached("IOSSafeAreaBottomSize", typeof(double?), typeof(Effects), null);

        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.CreateAttached("BackgroundGradient", typeof(LinearGradient), typeof(Effects), null);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(double), typeof(Effects), 0d);

        public static IOSSafeArea GetApplyIOSSafeAreaAsPadding(BindableObject view) => (IOSSafeArea)view.GetValue(ApplyIOSSafeAreaAsPaddingProperty);

        public static void SetApplyIOSSafeAreaAsPadding(BindableObject view, IOSSafeArea value) => view.SetValue(ApplyIOSSafeAreaAsPaddingProperty, value);

        public static double? GetIOSSafeAreaTopSize(BindableObject view) => (double?)view.GetValue(IOSSafeAreaTopSizeProperty);

        public static void SetIOSSafeAreaTopSize(BindableObject view, double? value) => view.SetValue(IOSSafeAreaTopSizeProperty, value);

        public static double? GetIOSSafeAreaBottomSize(BindableObject view) => (double?)view.GetValue(IOSSafeAreaBottomSizeProperty);

        public static void SetIOSSafeAreaBottomSize(BindableObject view, double? value) => view.SetValue(IOSSafeAreaBottomSizeProperty, value);

        public static LinearGradient GetBackgroundGradient(BindableObject view) => (LinearGradient)view.GetValue(BackgroundGradientProperty);

        public static void SetBackgroundGradient(BindableObject view, LinearGradient value) => view.SetValue(BackgroundGradientProperty, value);

        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);
    }

    public static class EntryProperties
    {
        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.CreateAttached("PlaceholderColor", typeof(Color), typeof(EntryProperties), Color.Default);

        public static Color GetPlaceholderColor(BindableObject view) => (Color)view.GetValue(PlaceholderColorProperty);

        public static void SetPlaceholderColor(BindableObject view, Color value) => view.SetValue(PlaceholderColorProperty, value);
    }

    public static class PickerProperties
    {
        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.CreateAttached("PlaceholderColor", typeof(Color), typeof(PickerProperties), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.CreateAttached("BorderColor", typeof(Color), typeof(PickerProperties), Color.Default);

        public static readonly BindableProperty BorderCornerRadiusProperty =
            BindableProperty.CreateAttached("BorderCornerRadius", typeof(double), typeof(PickerProperties), 0d);

        public static readonly BindableProperty BorderStyleProperty =
            BindableProperty.CreateAttached("BorderStyle", typeof(BorderStyle), typeof(PickerProperties), BorderStyle.Line);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.CreateAttached("BorderWidth", typeof(double), typeof(PickerProperties), 0d);

        public static void SetBorderColor(BindableObject view, Color value) => view.SetValue(BorderColorProperty, value);

        public static void SetBorderCornerRadius(BindableObject view, double value) => view.SetValue(BorderCornerRadiusProperty, value);

        public static void SetBorderStyle(BindableObject view, BorderStyle value) => view.SetValue(BorderStyleProperty, value);

        public static void SetBorderWidth(BindableObject view, double value) => view.SetValue(BorderWidthProperty, value);
    }

    /// <summary>
    /// Attached properties that a NavigationPage written in XAML sets for its bar.
    /// </summary>
    public static class GrialNavigationPage
    {
        public static readonly BindableProperty AndroidTitleBaselineCorrectionProperty =
            BindableProperty.CreateAttached("AndroidTitleBaselineCorrection", typeof(double), typeof(GrialNavigationPage), 0d);

        public static readonly BindableProperty BarBackgroundProperty =
            BindableProperty.CreateAttached("BarBackground", typeof(LinearGradient), typeof(GrialNavigationPage), null);

        public static readonly BindableProperty BarBackgroundHeightProperty =
            BindableProperty.CreateAttached("BarBackgroundHeight", typeof(double), typeof(GrialNavigationPage), -1d);

        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.CreateAttached("TitleFontSize", typeof(double), typeof(GrialNavigationPage), -1d);

        public static double GetAndroidTitleBaselineCorrection(BindableObject view) => (double)view.GetValue(AndroidTitleBaselineCorrectionProperty);

        public static void SetAndroidTitleBaselineCorrection(BindableObject view, double value) => view.SetValue(AndroidTitleBaselineCorrectionProperty, value);

        public static LinearGradient GetBarBackground(BindableObject view) => (LinearGradient)view.GetValue(BarBackgroundProperty);

        public static void SetBarBackground(BindableObject view, LinearGradient value) => view.SetValue(BarBackgroundProperty, value);

        public static double GetBarBackgroundHeight(BindableObject view) => (double)view.GetValue(BarBackgroundHeightProperty);

        public static void SetBarBackgroundHeight(BindableObject view, double value) => view.SetValue(BarBackgroundHeightProperty, value);

        public static double GetTitleFontSize(BindableObject view) => (double)view.GetValue(TitleFontSizeProperty);

        public static void SetTitleFontSize(BindableObject view, double value) => view.SetValue(TitleFontSizeProperty, value);
    }

    #endregion
}
