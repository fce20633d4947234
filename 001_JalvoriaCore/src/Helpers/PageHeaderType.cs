/*
 * Page header kinds; ConditionInsights is the only member and also the default value, 0.
 */
namespace Jalvoria.Core.Helpers
{
    public enum PageHeaderType
    {
        ConditionInsights = 0
    }
}
