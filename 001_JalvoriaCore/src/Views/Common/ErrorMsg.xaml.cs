/*
 * Defines a reusable error message view whose look is set through bindable properties for
 * background color, text color, text, padding, corner radius, font size, font attributes and line
 * break mode. Each property pairs a static BindableProperty with a CLR wrapper that reads and
 * writes through GetValue and SetValue. Every property is declared OneWay, with no validation,
 * coercion or change callbacks, so any value of the declared type is stored as given.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Common;

public partial class ErrorMsg : ContentView
{
    public ErrorMsg()
    {
        // Builds the view's children from its XAML partial, so named elements exist once the
        // constructor returns.
        InitializeComponent();
    }

    /// <summary>
    /// The default is read from Application.Current.Resources["ErrorColor"] once, when the type's
    /// static fields are first initialized. That requires a running Application that holds an
    /// "ErrorColor" entry castable to Color; otherwise the type initializer throws and no ErrorMsg
    /// can be created.
    /// </summary>
    public static global::Xamarin.Forms.BindableProperty ErrorMsgBackgroundColorProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgBackgroundColor", typeof(global::Xamarin.Forms.Color), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), (global::Xamarin.Forms.Color)global::Xamarin.Forms.Application.Current.Resources["ErrorColor"], propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public Color ErrorMsgBackgroundColor
    {
        // GetValue returns the registered default until a value is set or bound, so the cast never
        // sees an unset slot.
        get { return (global::Xamarin.Forms.Color)GetValue(ErrorMsgBackgroundColorProperty); }
        set { SetValue(ErrorMsgBackgroundColorProperty, value); }
    }

    /// <summary>
    /// Uses the same "ErrorColor" resource as the background, so both colors match until one of
    /// them is set.
    /// </summary>
    public static global::Xamarin.Forms.BindableProperty ErrorMsgTextColorProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgTextColor", typeof(global::Xamarin.Forms.Color), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), (global::Xamarin.Forms.Color)global::Xamarin.Forms.Application.Current.Resources["ErrorColor"], propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public Color ErrorMsgTextColor
    {
        get { return (global::Xamarin.Forms.Color)GetValue(ErrorMsgTextColorProperty); }
        set { SetValue(ErrorMsgTextColorProperty, value); }
    }

    /// <summary>
    /// Defaults to the empty string, so the getter returns "" rather than null until text is
    /// assigned, though null can still be set.
    /// </summary>
    public static global::Xamarin.Forms.BindableProperty ErrorMsgTextProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgText", typeof(global::System.String), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), "", propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public string ErrorMsgText
    {
        get { return (string)GetValue(ErrorMsgTextProperty); }
        set { SetValue(ErrorMsgTextProperty, value); }
    }

    /// <summary>
    /// Thickness(10.0, 2.0) gives 10 on the left and right and 2 on the top and bottom.
    /// </summary>
    public static global::Xamarin.Forms.BindableProperty ErrorMsgPaddingProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgPadding", typeof(global::Xamarin.Forms.Thickness), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), new global::Xamarin.Forms.Thickness(10.0, 2.0), propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public Thickness ErrorMsgPadding
    {
        get { return (global::Xamarin.Forms.Thickness)GetValue(ErrorMsgPaddingProperty); }
        set { SetValue(ErrorMsgPaddingProperty, value); }
    }

    /// <summary>
    /// The default is written as 6.0 because BindableProperty.Create checks that the default
    /// matches the double return type, and an int literal would fail that check.
    /// </summary>
    public static global::Xamarin.Forms.BindableProperty ErrorMsgCornerRadiusProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgCornerRadius", typeof(global::System.Double), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), 6.0, propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public double ErrorMsgCornerRadius
    {
        get { return (double)GetValue(ErrorMsgCornerRadiusProperty); }
        set { SetValue(ErrorMsgCornerRadiusProperty, value); }
    }

    public static global::Xamarin.Forms.BindableProperty ErrorMsgFontSizeProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgFontSize", typeof(global::System.Double), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), 14.0, propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public double ErrorMsgFontSize
    {
        get { return (double)GetValue(ErrorMsgFontSizeProperty); }
        set { SetValue(ErrorMsgFontSizeProperty, value); }
    }

    /// <summary>
    /// Typed as System.Enum with a null default, so the getter returns null until set, and any enum
    /// value, for example FontAttributes.Bold, is accepted.
    /// </summary>
    public static global::Xamarin.Forms.BindableProperty ErrorMsgFontAttributesProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgFontAttributes", typeof(global::System.Enum), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), null, propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public Enum ErrorMsgFontAttributes
    {
        get { return (global::System.Enum)GetValue(ErrorMsgFontAttributesProperty); }
        set { SetValue(ErrorMsgFontAttributesProperty, value); }
    }

    /// <summary>
    /// Defaults to WordWrap, so long messages wrap onto further lines instead of being cut off.
    /// </summary>
    public static global::Xamarin.Forms.BindableProperty ErrorMsgLineBreakModeProperty = global::Xamarin.Forms.BindableProperty.Create("ErrorMsgLineBreakMode", typeof(global::Xamarin.Forms.LineBreakMode), typeof(global::Jalvoria.Core.Views.Common.ErrorMsg), global::Xamarin.Forms.LineBreakMode.WordWrap, propertyChanged: null, defaultValueCreator: null, defaultBindingMode: global::Xamarin.Forms.BindingMode.OneWay, validateValue: null, propertyChanging: null, coerceValue: null);

    public LineBreakMode ErrorMsgLineBreakMode
    {
        get { return (global::Xamarin.Forms.LineBreakMode)GetValue(ErrorMsgLineBreakModeProperty); }
        set { SetValue(ErrorMsgLineBreakModeProperty, value); }
    }
}
