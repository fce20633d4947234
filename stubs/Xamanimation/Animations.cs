// Stands in for Xamanimation: the animations the XAML (StoryBoard, FadeToAnimation, BeginAnimation)
// and AnimationExtensions.cs (TranslateToAnimation) use. Each runs the Forms view animation of the
// same name on its Target.
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamanimation
{
    public abstract class AnimationBase : BindableObject
    {
        public static readonly BindableProperty TargetProperty =
            BindableProperty.Create(nameof(Target), typeof(VisualElement), typeof(AnimationBase));

        /// <summary>
        /// Milliseconds, written as text in XAML (Duration="600").
        /// </summary>
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(string), typeof(AnimationBase), "1000");

        public VisualElement Target
        {
            get => (VisualElement)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        public string Duration
        {
            get => (string)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        protected uint DurationMilliseconds => uint.Parse(Duration, CultureInfo.InvariantCulture);

        /// <summary>
        /// Begin here starts the animation at once with no easing, so FadeTo and TranslateTo run
        /// linearly; Xamanimation's AnimationBase also has an Easing property that its animations
        /// pass on to the Forms call.
        /// </summary>
        public Task Begin()
        {
            return BeginAnimation();
        }

        protected abstract Task BeginAnimation();
    }

    public class FadeToAnimation : AnimationBase
    {
        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(FadeToAnimation), 0d);

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        protected override Task BeginAnimation()
        {
            return Target.FadeTo(Opacity, DurationMilliseconds);
        }
    }

    public class TranslateToAnimation : AnimationBase
    {
        public static readonly BindableProperty TranslateXProperty =
            BindableProperty.Create(nameof(TranslateX), typeof(double), typeof(TranslateToAnimation), 0d);

        public static readonly BindableProperty TranslateYProperty =
            BindableProperty.Create(nameof(TranslateY), typeof(double), typeof(TranslateToAnimation), 0d);

        public double TranslateX
        {
            get => (double)GetValue(TranslateXProperty);
            set => SetValue(TranslateXProperty, value);
        }

        public double TranslateY
        {
            get => (double)GetValue(TranslateYProperty);
            set => SetValue(TranslateYProperty, value);
        }

        protected override Task BeginAnimation()
        {
            return Target.TranslateTo(TranslateX, TranslateY, DurationMilliseconds);
        }
    }

    /// <summary>
    /// Runs its animations one after the other.
    /// </summary>
    [ContentProperty(nameof(Animations))]
    public class StoryBoard : AnimationBase
    {
        public List<AnimationBase> Animations { get; } = new List<AnimationBase>();

        protected override async Task BeginAnimation()
        {
            foreach (var animation in Animations)
            {
                await animation.Begin();
            }
        }
    }

    /// <summary>
    /// Starts its Animation when the trigger fires; an animation without a Target animates the
    /// element the trigger belongs to.
    /// </summary>
    [ContentProperty(nameof(Animation))]
    public class BeginAnimation : TriggerAction<VisualElement>
    {
        public AnimationBase Animation { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            if (Animation == null)
            {
                return;
            }

            if (Animation.Target == null)
            {
                Animation.Target = sender;
            }

            await Animation.Begin();
        }
    }
}
