/*
 * Routing effect resolved by name to a platform-specific implementation.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Effects
{
    public class EntryLineColorEffect : RoutingEffect
    {
        public EntryLineColorEffect() : base("Jalvoria.EntryLineColorEffect")
        {

        }
    }
}
