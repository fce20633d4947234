/*
 * Shows a score as stars: Max stars in all, of which the whole part of Value are filled
 * (4.5 of 5 shows four filled and one empty). Value is kept between 0 and Max.
 */
using System;

using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class Rating : Label
    {
        public static readonly BindableProperty MaxProperty = BindableProperty.Create(nameof(Max), typeof(int), typeof(Rating), 5, propertyChanged: OnRatingChanged);

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Rating), 0d, propertyChanged: OnRatingChanged);

        public Rating()
        {
            UpdateStars();
        }

        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private static void OnRatingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Rating)bindable).UpdateStars();
        }

        private void UpdateStars()
        {
            var max = Math.Max(Max, 0);
            var filled = (int)Math.Floor(Math.Min(Math.Max(Value, 0), max));

            Text = new string('\u2605', filled) + new string('\u2606', max - filled);
        }
    }
}
