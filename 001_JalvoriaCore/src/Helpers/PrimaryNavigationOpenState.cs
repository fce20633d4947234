/*
 * Whether a navigation target opens modally; no member has value 0, so the default matches
 * neither.
 */
namespace Jalvoria.Core.Helpers
{
    public enum PrimaryNavigationOpenState
    {
        //Default is 0
        Modal = 1,
        NonModal = 2
    }
}
