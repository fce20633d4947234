// Stands in for the UXDivers Grial UI kit: the scroll-driven animation behaviours. An Animated*
// behaviour maps its Progress, between ProgressStart and ProgressEnd, through its Easing onto a value
// between Start and End (times MultiplyValue) and sets it on the view; ScrollViewScrollBehavior
// gives the vertical scroll offset of its ScrollView as AbsoluteScrollY.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// Something a trigger can run (implemented by the app's animation wrappers).
    /// </summary>
    public interface ITriggerAction
    {
        Task Execute();
    }

    public enum EasingType
    {
        Linear,
        CubicOut,
        BackOut
    }

    #region Animated behaviours

    public abstract class AnimatedBaseBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty ProgressProperty = CreateProperty(nameof(Progress), typeof(double), 0d);

        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }

        protected VisualElement Target { get; private set; }

        protected static BindableProperty CreateProperty(string name, Type type, object defaultValue)
        {
            return BindableProperty.Create(name, type, typeof(AnimatedBaseBehavior), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => ((AnimatedBaseBehavior)bindable).Update());
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            Target = bindable;
            Update();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Target = null;
            base.OnDetachingFrom(bindable);
        }

        protected abstract void Update();
    }

    public abstract class AnimatedIntervalBaseBehavior : AnimatedBaseBehavior
    {
        public static readonly BindableProperty ProgressStartProperty = CreateProperty(nameof(ProgressStart), typeof(double), 0d);
        public static readonly BindableProperty ProgressEndProperty = CreateProperty(nameof(ProgressEnd), typeof(double), 1d);
        public static readonly BindableProperty EasingProperty = CreateProperty(nameof(Easing), typeof(EasingType), EasingType.Linear);

        private static readonly Easing BackOut = new Easing(t =>
        {
            const double overshoot = 1.70158;
            t -= 1;
            return t * t * ((overshoot + 1) * t + overshoot) + 1;
        });

        public double ProgressStart { get => (double)GetValue(ProgressStartProperty); set => SetValue(ProgressStartProperty, value); }

        public double ProgressEnd { get => (double)GetValue(ProgressEndProperty); set => SetValue(ProgressEndProperty, value); }

        public EasingType Easing { get => (EasingType)GetValue(EasingProperty); set => SetValue(EasingProperty, value); }

        /// <summary>
        /// Where Progress stands between ProgressStart and ProgressEnd (0 to 1), eased.
        /// </summary>
        protected double EasedProgress()
        {
            var span = ProgressEnd - ProgressStart;
            var position = span == 0 ? (Progress >= ProgressEnd ? 1 : 0) : (Progress - ProgressStart) / span;
            position = Math.Max(0, Math.Min(1, position));
            switch (Easing)
            {
                case EasingType.CubicOut:
                    return Xamarin.Forms.Easing.CubicOut.Ease(position);
                case EasingType.BackOut:
                    return BackOut.Ease(position);
                default:
                    return position;
            }
        }
    }

    public abstract class AnimatedDouble : AnimatedIntervalBaseBehavior
    {
        public static readonly BindableProperty StartProperty = CreateProperty(nameof(Start), typeof(double), 0d);
        public static readonly BindableProperty EndProperty = CreateProperty(nameof(End), typeof(double), 0d);
        public static readonly BindableProperty MultiplyValueProperty = CreateProperty(nameof(MultiplyValue), typeof(double), 1d);

        public double Start { get => (double)GetValue(StartProperty); set => SetValue(StartProperty, value); }

        public double End { get => (double)GetValue(EndProperty); set => SetValue(EndProperty, value); }

        public double MultiplyValue { get => (double)GetValue(MultiplyValueProperty); set => SetValue(MultiplyValueProperty, value); }

        protected override void Update()
        {
            if (Target != null)
            {
                Apply(Target, (Start + (End - Start) * EasedProgress()) * MultiplyValue);
            }
        }

        protected abstract void Apply(VisualElement target, double value);
    }

    public class AnimatedOpacity : AnimatedDouble
    {
        protected override void Apply(VisualElement target, double value) => target.Opacity = value;
    }

    public class AnimatedScale : AnimatedDouble
    {
        protected override void Apply(VisualElement target, double value) => target.Scale = value;
    }

    public class AnimatedTranslationY : AnimatedDouble
    {
        protected override void Apply(VisualElement target, double value) => target.TranslationY = value;
    }

    #endregion

    /// <summary>
    /// Gives the vertical scroll offset of the ScrollView it is attached to as AbsoluteScrollY.
    /// </summary>
    public class ScrollViewScrollBehavior : Behavior<ScrollView>
    {
        private static readonly BindablePropertyKey AbsoluteScrollYPropertyKey =
            BindableProperty.CreateReadOnly(nameof(AbsoluteScrollY), typeof(double), typeof(ScrollViewScrollBehavior), 0d);

        public static readonly BindableProperty AbsoluteScrollYProperty = AbsoluteScrollYPropertyKey.BindableProperty;

        public double AbsoluteScrollY => (double)GetValue(AbsoluteScrollYProperty);

        protected override void OnAttachedTo(ScrollView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Scrolled += OnScrolled;
        }

        protected override void OnDetachingFrom(ScrollView bindable)
        {
            bindable.Scrolled -= OnScrolled;
            base.OnDetachingFrom(bindable);
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            SetValue(AbsoluteScrollYPropertyKey, e.ScrollY);
        }
    }
}
