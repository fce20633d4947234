/*
 * Names the easing curves an animation can choose; only cubic and sine have an in-out form.
 */
namespace Jalvoria.Core.Animations.Base
{
    public enum EasingType
    {
        BounceIn,
        BounceOut,
        CubicIn,
        CubicInOut,
        CubicOut,
        Linear,
        SinIn,
        SinInOut,
        SinOut,
        SpringIn,
        SpringOut
    }
}
