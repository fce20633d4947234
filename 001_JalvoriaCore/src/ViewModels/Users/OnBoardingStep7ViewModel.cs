/*
 * Backs the onboarding screen where the user picks an activity level from five fixed choices, each
 * with a localized label and a longer localized description. The constructor builds the list and
 * preselects Sedentary. InitializeAsync attaches the shared OnBoardingProcess and reselects its
 * stored level. Each move forward or back first writes the chosen key into
 * UserOnBoardingProcessData. The description text is kept apart from the selection and is
 * refreshed only by SetSelectedOptionDescription, which runs during list setup and whenever the
 * view fires OptionChangedCommand.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class OnBoardingStep7ViewModel : ViewModelBase
    {
        #region Declarations

        #region Services

        private IUserService _userService;

        #endregion Services

        #region Fields

        #region Private

        /// <summary>
        /// Pairs each activity level with its localized label. The key is what gets stored in the
        /// process data.
        /// </summary>
        public List<KeyValuePair<OnBoardingProcessAcivityLevel, string>> _listOptions;

        private KeyValuePair<OnBoardingProcessAcivityLevel, string> _selectedOption;

        /// <summary>
        /// Longer text for the selected level. The SelectedOption setter does not recompute it;
        /// only SetSelectedOptionDescription does.
        /// </summary>
        private string _selectedOptionDescription;

        private string _stepName = string.Empty;

        private bool _hasPrevious;

        private OnBoardingProcess _onBoardingProcess;

        #endregion Private

        #region Public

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
            set
            {
                _onBoardingProcess = value;
            }
        }

        public string SelectedOptionDescription
        {
            get => _selectedOptionDescription;
            set
            {
                _selectedOptionDescription = value;
                RaisePropertyChanged(() => SelectedOptionDescription);
            }
        }

        public KeyValuePair<OnBoardingProcessAcivityLevel, string> SelectedOption
        {
            get => _selectedOption;
            set
            {
                _selectedOption = value;
                RaisePropertyChanged(() => SelectedOption);
            }
        }

        public List<KeyValuePair<OnBoardingProcessAcivityLevel, string>> ListOptions
        {
            get => _listOptions;
            set
            {
                _listOptions = value;
                RaisePropertyChanged(() => ListOptions);
            }
        }

        #endregion Public

        #endregion Fields

        #endregion Declarations

        #region Constructors

        public OnBoardingStep7ViewModel(IUserService userService)        
        {
            _userService = userService;

            FillOptions();
        }

        #endregion Constructors

        #region Properties

        #endregion Properties

        #region Commands
        /// <summary>
        /// The view fires this after a selection change so that the description follows the new
        /// choice. Setting SelectedOption alone leaves the old text in place.
        /// </summary>
        public ICommand OptionChangedCommand => new Command(() => SetSelectedOptionDescription());

        public ICommand NavigateToNextStepCommand => new Command(() => NavigateToNextStep());

        public ICommand NavigateToPreviousStepCommand => new Command(() => NavigateToPreviousStep());

        #endregion Commands

        #region Async Tasks

        /// <summary>
        /// IsClicked blocks repeat taps until NextStep finishes. IsBusy is raised only on the last
        /// step, where the wait may be longer, and it is reset to false afterwards in both cases.
        /// </summary>
        private async void NavigateToNextStep()
        {
            if (IsClicked) return;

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
        /// The choice is saved before going back, so this screen can reselect it when the user
        /// returns.
        /// </summary>
        private async void NavigateToPreviousStep()
        {
            if (IsClicked) return;

            IsClicked = true;

            SaveData();

            await OnBoardingProcess.PreviousStep();

            IsClicked = false;
        }

        #endregion Async Tasks

        #region Methods

        private void SaveData()
        {
            this.OnBoardingProcess.UserOnBoardingProcessData.AcivityLevel = this.SelectedOption.Key;
        }

        private void SetDataFields()
        {
            // If the stored level matches none of the five entries, FirstOrDefault returns a
            // default pair with a null label.
            SelectedOption = ListOptions.Where(x => x.Key == this.OnBoardingProcess.UserOnBoardingProcessData.AcivityLevel).FirstOrDefault();
        }

        /// <summary>
        /// Called once from the constructor, before any process is attached. The selection and its
        /// description are set first, so the screen opens showing Sedentary and its text.
        /// </summary>
        private void FillOptions()
        {
            List<KeyValuePair<OnBoardingProcessAcivityLevel, string>> dummy = new List<KeyValuePair<OnBoardingProcessAcivityLevel, string>>();

            dummy.Add(new KeyValuePair<OnBoardingProcessAcivityLevel, string>(OnBoardingProcessAcivityLevel.Sedentary, AppResources.LabelSedentary));
            dummy.Add(new KeyValuePair<OnBoardingProcessAcivityLevel, string>(OnBoardingProcessAcivityLevel.LightlyActive, AppResources.LabelLightlyActive));
            dummy.Add(new KeyValuePair<OnBoardingProcessAcivityLevel, string>(OnBoardingProcessAcivityLevel.ModeratelyActive, AppResources.LabelModeratelyActive));
            dummy.Add(new KeyValuePair<OnBoardingProcessAcivityLevel, string>(OnBoardingProcessAcivityLevel.VeryActive, AppResources.LabelVeryActive));
            dummy.Add(new KeyValuePair<OnBoardingProcessAcivityLevel, string>(OnBoardingProcessAcivityLevel.ExtremelyActive, AppResources.LabelExtremelyActive));
         
            this.SelectedOption = dummy.FirstOrDefault();
            SetSelectedOptionDescription();

            this.ListOptions = dummy;
        }

        /// <summary>
        /// Maps each of the five levels to its description resource. A key outside these cases
        /// leaves the previous text unchanged.
        /// </summary>
        private void SetSelectedOptionDescription()
        {
            switch (this.SelectedOption.Key)
            {
                case OnBoardingProcessAcivityLevel.Sedentary:
                    this.SelectedOptionDescription = AppResources.LabelSedentaryDescription;
                    break;
                case OnBoardingProcessAcivityLevel.LightlyActive:
                    this.SelectedOptionDescription = AppResources.LabelLightlyActiveDescription;
                    break;
                case OnBoardingProcessAcivityLevel.ModeratelyActive:
                    this.SelectedOptionDescription = AppResources.LabelModeratelyActiveDescription;
                    break;
                case OnBoardingProcessAcivityLevel.VeryActive:
                    this.SelectedOptionDescription = AppResources.LabelVeryActiveDescription;
                    break;
                case OnBoardingProcessAcivityLevel.ExtremelyActive:
                    this.SelectedOptionDescription = AppResources.LabelExtremelyActiveDescription;
                    break;
            }
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Expects the OnBoardingProcess handed on from the prior step. Only in that case is
            // the stored level reselected; otherwise a new process is made and Sedentary remains
            // selected.
            if (navigationData != null)
            {
                this.OnBoardingProcess = navigationData as OnBoardingProcess;
                SetDataFields();
            }
            else
            {
                this.OnBoardingProcess = new OnBoardingProcess();
            }

            // The step title and back-button flag come from the process, so they follow its
            // position in the sequence.
            this.StepName = this.OnBoardingProcess.GetCurrentStepName();
            this.HasPrevious = this.OnBoardingProcess.HasPreviousStep;

            return base.InitializeAsync(navigationData);
        }
        #endregion Methods
    }
}
