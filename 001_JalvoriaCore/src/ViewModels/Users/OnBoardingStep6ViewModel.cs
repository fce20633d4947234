/*
 * Backs an onboarding screen where the user picks how they feel about their weight from three
 * fixed choices. The constructor builds the choice list and preselects its first entry.
 * InitializeAsync then attaches the OnBoardingProcess passed in navigation and, if one was passed,
 * reselects the answer it already holds. Before every move forward or back, the chosen key is
 * written into the process's UserOnBoardingProcessData, so the process object carries answers
 * between steps. The base class's IsClicked flag blocks a second navigation while one is still
 * awaited.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class OnBoardingStep6ViewModel : ViewModelBase
    {
        #region Declarations

        #region Services

        #endregion Services

        #region Fields

        #region Private

        /// <summary>
        /// Pairs each answer value with its localized label. The view shows the label, and the key
        /// is what gets saved.
        /// </summary>
        public List<KeyValuePair<OnBoardingProcessAboutWeight, string>> _listOptions;

        private KeyValuePair<OnBoardingProcessAboutWeight, string> _selectedOption;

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

        /// <summary>
        /// Holds the process object shared across the onboarding screens. Its setter raises no
        /// change notification.
        /// </summary>
        public OnBoardingProcess OnBoardingProcess
        {
            get => _onBoardingProcess;
            set
            {
                _onBoardingProcess = value;
            }
        }

        public KeyValuePair<OnBoardingProcessAboutWeight, string> SelectedOption
        {
            get => _selectedOption;
            set
            {
                _selectedOption = value;
                RaisePropertyChanged(() => SelectedOption);
            }
        }

        public List<KeyValuePair<OnBoardingProcessAboutWeight, string>> ListOptions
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

        public OnBoardingStep6ViewModel()        
        {
            FillOptions();
        }

        #endregion Constructors

        #region Properties

        #endregion Properties

        #region Commands

        /// <summary>
        /// Each read of this property builds a new Command around the handler.
        /// </summary>
        public ICommand NavigateToNextStepCommand => new Command(() => NavigateToNextStep());

        public ICommand NavigateToPreviousStepCommand => new Command(() => NavigateToPreviousStep());

        #endregion Commands

        #region Async Tasks

        /// <summary>
        /// IsClicked stops a second tap from starting another navigation while this one awaits, and
        /// it is cleared only after NextStep completes. IsBusy is raised only when the process
        /// reports this as the last step, but it is cleared in either case.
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
        /// Saves the current choice before going back, so returning to this step later restores it
        /// through SetDataFields.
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
            OnBoardingProcess.UserOnBoardingProcessData.AboutWeight = SelectedOption.Key;
        }

        private void SetDataFields()
        {
            // Matches the stored answer against the list. If nothing matches, FirstOrDefault
            // yields a default pair whose key is the enum's default value and whose label is null.
            SelectedOption = ListOptions.Where(x => x.Key == this.OnBoardingProcess.UserOnBoardingProcessData.AboutWeight).FirstOrDefault();
        }

        /// <summary>
        /// Runs from the constructor, so the list exists before InitializeAsync calls SetDataFields
        /// on it. With no process passed in, HappyWithWeight stays selected.
        /// </summary>
        private void FillOptions()
        {
            List<KeyValuePair<OnBoardingProcessAboutWeight, string>> dummy = new List<KeyValuePair<OnBoardingProcessAboutWeight, string>>();

            dummy.Add(new KeyValuePair<OnBoardingProcessAboutWeight, string>(OnBoardingProcessAboutWeight.HappyWithWeight, AppResources.LabelHappyWithWeight));
            dummy.Add(new KeyValuePair<OnBoardingProcessAboutWeight, string>(OnBoardingProcessAboutWeight.LoseWeight, AppResources.LabelLoseWeight));
            dummy.Add(new KeyValuePair<OnBoardingProcessAboutWeight, string>(OnBoardingProcessAboutWeight.GainMuscle, AppResources.LabelGainWeight));

            this.SelectedOption = dummy.FirstOrDefault();

            this.ListOptions = dummy;
        }

        public override Task InitializeAsync(object navigationData)
        {
            // The navigation data is expected to be the OnBoardingProcess carried from the
            // previous step. Without it, a fresh process is created and the first option stays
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

            // The title and the back-button flag are read from the process, so they reflect its
            // current position.
            this.StepName = this.OnBoardingProcess.GetCurrentStepName();
            this.HasPrevious = this.OnBoardingProcess.HasPreviousStep;

            return base.InitializeAsync(navigationData);
        }

        #endregion Methods
    }
}
