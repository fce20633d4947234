/*
 * Trigger actions for Xamarin.Forms screens built on Xamanimation. AnimationWrapper starts every
 * animation placed inside it as XAML content at the same moment, and the two translate animations
 * move a view along one axis while holding the other still.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using UXDivers.Grial;
using Xamanimation;
using Xamarin.Forms;

namespace Jalvoria.Core
{
    [ContentProperty("Animations")]
    public class AnimationWrapper : ITriggerAction
    {
        public AnimationWrapper()
        {
            Animations = new Collection<AnimationBase>();
        }

        public Collection<AnimationBase> Animations { get; set; }

        public Task Execute()
        {
            // All animations begin together, and the returned task completes once the last one
            // finishes.
            return Task.WhenAll(Animations.Select(x => x.Begin()));
        }
    }

    public class TranslateXAnimation : TranslateToAnimation, ITriggerAction
    {
        public Task Execute()
        {
            return BeginAnimation();
        }

        protected override Task BeginAnimation()
        {
            // Copying the view's current vertical offset keeps that axis still, so only TranslateX
            // changes.
            TranslateY = Target.TranslationY;
            return base.BeginAnimation();
        }
    }

    public class TranslateYAnimation : TranslateToAnimation, ITriggerAction
    {
        public Task Execute()
        {
            return BeginAnimation();
        }

        protected override Task BeginAnimation()
        {
            TranslateX = Target.TranslationX;
            return base.BeginAnimation();
        }
    }
}
