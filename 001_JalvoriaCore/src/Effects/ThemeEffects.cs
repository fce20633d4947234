/*
 * Attached bindable property Circle that adds or removes a CircleEffect on a View when its value
 * changes. The generic OnChanged handler compares the new value with the default of TProp: at
 * false it removes the first matching effect, and otherwise it adds a new instance. Objects that
 * are not a View are ignored.
 */
using System.Linq;
using Xamarin.Forms;

namespace Jalvoria.Core.Effects
{
    public static class ThemeEffects
    {
        public static readonly BindableProperty CircleProperty = BindableProperty.CreateAttached(
            "Circle",
            typeof(bool),
            typeof(ThemeEffects),
            false,
            propertyChanged: OnChanged<CircleEffect, bool>);

        public static bool GetCircle(BindableObject view) => (bool)view.GetValue(CircleProperty);
        public static void SetCircle(BindableObject view, bool circle) => view.SetValue(CircleProperty, circle);

        private static void OnChanged<TEffect, TProp>(
            BindableObject bindable,
            object oldValue,
            object newValue) where TEffect : Effect, new()
        {
            if (!(bindable is View view))
                return;

            if (Equals(newValue, default(TProp)))
            {
                var corner = view.Effects.FirstOrDefault(e => e is TEffect);

                if (corner != null)
                    view.Effects.Remove(corner);
            }
            else
            {
                view.Effects.Add(new TEffect());
            }
        }

        /// <summary>
        /// Private, so it is only attached through the Circle property.
        /// </summary>
        private class CircleEffect : RoutingEffect
        {
            public CircleEffect() : base("Jalvoria.CircleEffect")
            {
            }
        }
    }
}
