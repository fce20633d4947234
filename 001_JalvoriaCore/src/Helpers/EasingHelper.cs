/*
 * Maps the app's own EasingType enum onto the matching predefined Xamarin.Forms Easing instance,
 * so animation code can pick a curve by enum value. The mapping is a plain switch with one case
 * per name and holds no state.
 */
using Jalvoria.Core.Animations.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers
{
	public static class EasingHelper
	{
        public static Easing GetEasing(EasingType type)
        {
            switch (type)
            {
                case EasingType.BounceIn:
                    return Easing.BounceIn;

                case EasingType.BounceOut:
                    return Easing.BounceOut;

                case EasingType.CubicIn:
                    return Easing.CubicIn;

                case EasingType.CubicInOut:
                    return Easing.CubicInOut;

                case EasingType.CubicOut:
                    return Easing.CubicOut;

                case EasingType.Linear:
                    return Easing.Linear;

                case EasingType.SinIn:
                    return Easing.SinIn;

                case EasingType.SinInOut:
                    return Easing.SinInOut;

                case EasingType.SinOut:
                    return Easing.SinOut;
                  
                case EasingType.SpringIn:
                    return Easing.SpringIn;
                  
                case EasingType.SpringOut:
                    return Easing.SpringOut;

                // Any value without a case, such as an integer cast to EasingType, yields null
                // rather than an exception, so callers must cope with a null curve.
                default:
                    return null;
            }
        }
    }
}
