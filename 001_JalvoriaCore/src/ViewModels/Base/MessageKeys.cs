/*
 * Holds string constants whose values equal their own names, for use as message keys.
 */
namespace Jalvoria.Core.ViewModels.Base
{
    public class MessageKeys
    {
        public const string AddProduct = "AddProduct";
        public const string Filter = "Filter";
        public const string ChangeTab = "ChangeTab";

        public MessageKeys()
        {
        }
    }
}
