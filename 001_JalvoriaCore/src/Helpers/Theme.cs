/*
 * Selectable app themes numbered from 1; a default 0 matches no named theme.
 */
namespace Jalvoria.Core.Helpers
{
    public enum Theme
    {
        //Default is 0
        Light = 1,
        Dark = 2,
        Blackboard = 3,
        BlackSun = 4,
        Haze = 5,
        CabernetLight = 6,
        Study = 7,
        Jalvoria = 8,
        TORMETO = 9
    }
}
