/*
 * A loading image that turns round while IsRunning is true, one full turn every RotationLenght
 * milliseconds (1000 by default), and stops upright when IsRunning goes back to false.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    /// <summary>
    /// Keeps the image turning while IsRunning is true; setting IsRunning to false aborts the
    /// rotation and sets Rotation back to 0.
    /// </summary>
    public class CustomLoader : Image
    {
        /// <summary>
        /// Commit and AbortAnimation both use this name, so stopping cancels this rotation and no
        /// other animation on the image.
        /// </summary>
        private const string RotationAnimationName = "CustomLoaderRotation";

        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(CustomLoader), false, propertyChanged: OnIsRunningChanged);

        public static readonly BindableProperty RotationLenghtProperty = BindableProperty.Create(nameof(RotationLenght), typeof(int), typeof(CustomLoader), 1000);

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        /// <summary>
        /// Read only when a rotation starts, so a change while running applies from the next time
        /// IsRunning goes true.
        /// </summary>
        public int RotationLenght
        {
            get => (int)GetValue(RotationLenghtProperty);
            set => SetValue(RotationLenghtProperty, value);
        }

        private static void OnIsRunningChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var loader = (CustomLoader)bindable;

            if ((bool)newValue)
            {
                loader.StartRotation();
            }
            else
            {
                loader.AbortAnimation(RotationAnimationName);
                loader.Rotation = 0;
            }
        }

        private void StartRotation()
        {
            // Clamped to at least 1 ms before the uint cast: 0 or -500 both give 1, where a
            // negative int cast to uint would give a huge length.
            var length = (uint)System.Math.Max(RotationLenght, 1);

            // The repeat callback reads IsRunning as each turn ends, so the turn from 0 to 360
            // restarts at 0 (the same look) until IsRunning is false.
            new Animation(angle => Rotation = angle, 0, 360)
                .Commit(this, RotationAnimationName, length: length, repeat: () => IsRunning);
        }
    }
}
