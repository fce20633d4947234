/*
 * Collects a first and last name during onboarding and keeps them in the OnBoardingProcess object
 * shared by the steps. On entry, InitializeAsync adopts the process passed as navigation data and
 * copies its stored names into the bound properties. On leaving, the names are trimmed and written
 * back before the process moves on. The process, not this class, decides which page comes next and
 * whether this is the final step.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class OnBoardingStep2ViewModel : ViewModelBase
    {
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;
        private bool _hasPrevious;
        private string _stepName = string.Empty;
        private OnBoardingProcess _onBoardingProcess;

        public string FirstName
        {
            get => _firstName;
            set
            {
                _firstName = value;
                RaisePropertyChanged(() => FirstName);
            }
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                _lastName = value;
                RaisePropertyChanged(() => LastName);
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

        public OnBoardingStep2ViewModel()
        {
        }

        public ICommand NavigateToNextStepCommand
        {
            get => new Command(() => NavigateToNextStep());
        }

        /// <summary>
        /// IsClicked stops a second tap from starting another navigation while one is awaited.
        /// IsBusy is raised only when the process reports this as the last step, and it is cleared
        /// after NextStep returns in either case.
        /// </summary>
        private async void NavigateToNextStep()
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

            SaveData();

            if(OnBoardingProcess.IsLastStep)
            {
                IsBusy = true;
            }

            await OnBoardingProcess.NextStep();

            IsBusy = false;

            IsClicked = false;
        }

       

        /// <summary>
        /// Writes the edited names back before navigating, so a later return to this page can
        /// restore them through SetDataFields.
        /// </summary>
        private void SaveData()
        {
            OnBoardingProcess.UserOnBoardingProcessData.FirstName = _firstName.Trim();
            OnBoardingProcess.UserOnBoardingProcessData.LastName = _lastName.Trim();
        }

        private void SetDataFields()
        {
            FirstName = OnBoardingProcess.UserOnBoardingProcessData.FirstName;
            LastName = OnBoardingProcess.UserOnBoardingProcessData.LastName;
        }

        public override Task InitializeAsync(object navigationData)
        {
            // A fresh process is created only when no navigation data arrives, and then there is
            // nothing to restore.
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
