/*
 * View model of the developer test page (TestView), which binds nothing.
 */
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Users
{
    public class TestViewModel : ViewModelBase
    {
    }
}
