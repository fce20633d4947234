/*
 * Collects the user's location as one onboarding step, sharing state with the other steps through
 * the OnBoardingProcess passed in as navigation data. InitializeAsync restores any location
 * already stored there and reads the step name and whether a previous step exists. The next and
 * previous commands save the trimmed location back and then let the process navigate.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class OnBoardingStep3ViewModel : ViewModelBase
    {
        private string _location = string.Empty;
        private bool _hasPrevious;
        private string _stepName = string.Empty;
        private OnBoardingProcess _onBoardingProcess;

        public string Location
        {
            get => _location;
            set
            {
                _location = value;
                RaisePropertyChanged(() => Location);
            }
        }

        public bool HasPrevious
        {
            get => _hasPrevious;
            set
            {
                _hasPrevious = value;
                RaisePropertyChanged(() => HasPrevious);
            }
        }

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

        public OnBoardingStep3ViewModel()
        {
        }

        public ICommand NavigateToNextStepCommand
        {
            get => new Command(() => NavigateToNextStep());
        }

        public ICommand NavigateToPreviousStepCommand
        {
            get => new Command(() => NavigateToPreviousStep());
        }

        /// <summary>
        /// Guarded by IsClicked so repeated taps during the awaited NextStep are ignored. IsBusy is
        /// turned on only for the last step and turned off afterward.
        /// </summary>
        private async void NavigateToNextStep()
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

            SaveData();

            if (OnBoardingProcess.IsLastStep)
            {
                IsBusy = true;
            }

            await OnBoardingProcess.NextStep();

            IsBusy = false;

            IsClicked = false;
        }

        /// <summary>
        /// Saves before going back as well as forward, so the value typed here survives when the
        /// user returns to this page.
        /// </summary>
        private async void NavigateToPreviousStep()
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

            SaveData();

            await OnBoardingProcess.PreviousStep();

            IsClicked = false;
        }

        /// <summary>
        /// Trims surrounding spaces, so "  Madrid " is kept as "Madrid".
        /// </summary>
        private void SaveData()
        {
            OnBoardingProcess.UserOnBoardingProcessData.Location = _location.Trim();
        }

        private void SetDataFields()
        {
            Location = OnBoardingProcess.UserOnBoardingProcessData.Location;
        }

        public override Task InitializeAsync(object navigationData)
        {
            // SetDataFields runs only for a passed-in process. A new process starts with its own
            // defaults, and nothing is copied into the page.
            if (navigationData != null)
            {
                OnBoardingProcess = navigationData as OnBoardingProcess;
                SetDataFields();
            }
            else
            {
                OnBoardingProcess = new OnBoardingProcess();
            }

            StepName = OnBoardingProcess.GetCurrentStepName();
            HasPrevious = OnBoardingProcess.HasPreviousStep;

            return base.InitializeAsync(navigationData);
        }
    }
}
