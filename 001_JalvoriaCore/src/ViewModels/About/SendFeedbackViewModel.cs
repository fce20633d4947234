/*
 * Backs the feedback screen, whose web view loads SendFeedbackSource. Navigated sets IsLoaded and
 * clears IsBusy when a page finishes. It has no try block, and no navigation filter is offered.
 */
using Jalvoria.Core.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.About
{
    public class SendFeedbackViewModel : ViewModelBase
    {
        public string _sendFeedbackSource = GlobalSetting.WebsiteUrl + "/Mobile/PrivacyPolicy.aspx";

        public string SendFeedbackSource
        {
            get
            {
                return _sendFeedbackSource;
            }
            set
            {
                _sendFeedbackSource = value;
                RaisePropertyChanged(() => SendFeedbackSource);
            }
        }

        public SendFeedbackViewModel()
        {

        }

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);

        }

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        async Task Navigated(WebNavigatedEventArgs param)
        {
            // The method has no await, so the Task it returns is already complete.
            IsLoaded = true;
            IsBusy = false;
        }
    }
}
