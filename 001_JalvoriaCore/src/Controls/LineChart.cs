/*
 * A small line chart of ItemsSource (the trend values of a tracker tile). It carries the
 * settings that its markup gives (line and point style, value range, colours, animation) for a
 * platform chart renderer; it draws nothing itself.
 */
using System.Collections;

using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    /// <summary>
    /// How points are joined; LineModeProperty makes Spline the default.
    /// </summary>
    public enum LineChartLineMode
    {
        None,
        Straight,
        Spline
    }

    /// <summary>
    /// Marker drawn at each value; Circle by default.
    /// </summary>
    public enum LineChartPointMode
    {
        None,
        Circle,
        Square
    }

    /// <summary>
    /// No property here has a propertyChanged callback, so setting one only stores the value; code
    /// that must react watches PropertyChanged.
    /// </summary>
    public class LineChart : View
    {
        /// <summary>
        /// Untyped IEnumerable with null by default; nothing here checks what the elements are or
        /// whether the sequence is empty.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(LineChart), null);

        public static readonly BindableProperty LineModeProperty = BindableProperty.Create(nameof(LineMode), typeof(LineChartLineMode), typeof(LineChart), LineChartLineMode.Spline);

        public static readonly BindableProperty PointModeProperty = BindableProperty.Create(nameof(PointMode), typeof(LineChartPointMode), typeof(LineChart), LineChartPointMode.Circle);

        /// <summary>
        /// Each default must have exactly the property's type, hence 3f for float and (byte)32 for
        /// byte; Create throws on a plain int.
        /// </summary>
        public static readonly BindableProperty LineSizeProperty = BindableProperty.Create(nameof(LineSize), typeof(float), typeof(LineChart), 3f);

        /// <summary>
        /// A byte, so 0 to 255; the default 32 is 32/255, about an eighth of full opacity.
        /// </summary>
        public static readonly BindableProperty AreaAlphaProperty = BindableProperty.Create(nameof(AreaAlpha), typeof(byte), typeof(LineChart), (byte)32);

        /// <summary>
        /// Color.Default stands for no colour chosen in markup.
        /// </summary>
        public static readonly BindableProperty DefaultEntryColorProperty = BindableProperty.Create(nameof(DefaultEntryColor), typeof(Color), typeof(LineChart), Color.Default);

        /// <summary>
        /// Both MinValue and MaxValue default to 0, and nothing here keeps MinValue at or below
        /// MaxValue; the range is what markup sets.
        /// </summary>
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(float), typeof(LineChart), 0f);

        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(float), typeof(LineChart), 0f);

        /// <summary>
        /// IsAnimated and ShowValueLabel both default to true, so a chart with no settings asks for
        /// animation and value labels.
        /// </summary>
        public static readonly BindableProperty IsAnimatedProperty = BindableProperty.Create(nameof(IsAnimated), typeof(bool), typeof(LineChart), true);

        public static readonly BindableProperty ShowValueLabelProperty = BindableProperty.Create(nameof(ShowValueLabel), typeof(bool), typeof(LineChart), true);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public LineChartLineMode LineMode
        {
            get => (LineChartLineMode)GetValue(LineModeProperty);
            set => SetValue(LineModeProperty, value);
        }

        public LineChartPointMode PointMode
        {
            get => (LineChartPointMode)GetValue(PointModeProperty);
            set => SetValue(PointModeProperty, value);
        }

        public float LineSize
        {
            get => (float)GetValue(LineSizeProperty);
            set => SetValue(LineSizeProperty, value);
        }

        public byte AreaAlpha
        {
            get => (byte)GetValue(AreaAlphaProperty);
            set => SetValue(AreaAlphaProperty, value);
        }

        public Color DefaultEntryColor
        {
            get => (Color)GetValue(DefaultEntryColorProperty);
            set => SetValue(DefaultEntryColorProperty, value);
        }

        public float MinValue
        {
            get => (float)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public float MaxValue
        {
            get => (float)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public bool IsAnimated
        {
            get => (bool)GetValue(IsAnimatedProperty);
            set => SetValue(IsAnimatedProperty, value);
        }

        public bool ShowValueLabel
        {
            get => (bool)GetValue(ShowValueLabelProperty);
            set => SetValue(ShowValueLabelProperty, value);
        }
    }
}
