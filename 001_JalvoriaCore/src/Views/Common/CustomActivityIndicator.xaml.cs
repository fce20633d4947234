/*
 * Drives a looping spin of the Wrapper element around its Y axis from the bindable IsRunning flag:
 * true calls Start, false calls Stop. Start builds a linear 0 to 360 degree rotation and commits
 * it as "Loop", repeating while _playing is true; Stop clears that flag.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Common
{
    public partial class CustomActivityIndicator : ContentView
    {
        public static BindableProperty IsRunningProperty =
            BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(CustomActivityIndicator), false,
                BindingMode.TwoWay, propertyChanged: OnIsRunningChanged);

        private static void OnIsRunningChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var indicator = (CustomActivityIndicator)bindable;

            if ((bool)newValue)
            {
                indicator.Start();
            }
            else
            {
                indicator.Stop();
            }
        }

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set
            {
                SetValue(IsRunningProperty, value);
            }
        }

        private bool _playing;
        private Animation _animation;

        public CustomActivityIndicator()
        {
            InitializeComponent();
        }

        public void Start()
        {
            _animation = new Animation(d =>
            {
                Wrapper.RotationY = d;
            }, 0, 360, Easing.Linear);

            _playing = true;

            // Frames come every 16 ms over a 1000 ms pass; the repeat callback is checked only
            // after each pass, so Stop ends the spin when the current turn finishes.
            _animation.Commit(Wrapper, "Loop", 16, 1000, null, null, () => _playing);
        }

        public void Stop()
        {
            _playing = false;
            _animation = null;
        }
    }
}
