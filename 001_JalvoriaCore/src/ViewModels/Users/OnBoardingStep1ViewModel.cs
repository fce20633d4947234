/*
 * Backs the first onboarding page: InitializeAsync takes the shared OnBoardingProcess passed as
 * navigation data, or starts a new one when none arrives, and shows that process's current step
 * name. The next-step command hands control back to the process, which decides what page follows.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class OnBoardingStep1ViewModel : ViewModelBase
    {
        private string _stepName = string.Empty;
        private OnBoardingProcess _onBoardingProcess;

        public string StepName
        {
            get => _stepName;
            set
            {
                _stepName = value;
                RaisePropertyChanged(() => StepName);
            }
        }

        public OnBoardingProcess OnBoardingProcess
        {
            get => _onBoardingProcess;
            set => _onBoardingProcess = value;
        }

        public OnBoardingStep1ViewModel()
        {
        }

        public ICommand NavigateToNextStepCommand
        {
            get => new Command(() => NavigateToNextStep());
        }

        /// <summary>
        /// Async void so the Command can fire it. IsClicked blocks repeated taps while NextStep is
        /// awaited and is reset only after that call completes.
        /// </summary>
        private async void NavigateToNextStep()
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

            await OnBoardingProcess.NextStep();

            IsClicked = false;
        }

        /// <summary>
        /// Must run before the command is used, since NavigateToNextStep dereferences
        /// OnBoardingProcess.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData != null)
            {
                OnBoardingProcess = navigationData as OnBoardingProcess;
            }
            else
            {
                OnBoardingProcess = new OnBoardingProcess();
            }

            StepName = OnBoardingProcess.GetCurrentStepName();

            return base.InitializeAsync(navigationData);
        }
    }
}
