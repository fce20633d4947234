/*
 * Lets the user pick a gender and an age from two fixed lists during onboarding and checks that
 * both were chosen. The constructor builds the lists and validation rules. InitializeAsync then
 * picks up the shared OnBoardingProcess and reselects any gender and age already saved in it.
 * Moving forward requires both selections to pass validation, while moving back saves whatever is
 * selected without checking. The saved values are the gender code and the age as an integer.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Validations;
using Jalvoria.Core.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class OnBoardingStep4ViewModel : ViewModelBase
    {
        /// <summary>
        /// Each selection is a key/value pair from GenderList or AgeList, wrapped so validation
        /// rules and messages can attach to it.
        /// </summary>
        private ValidatableObject<KeyValuePair<string, string>> _selectedGender;
        private ValidatableObject<KeyValuePair<string, string>> _selectedAge;
        private bool _hasPrevious;
        private string _stepName = string.Empty;
        private OnBoardingProcess _onBoardingProcess;
        public List<KeyValuePair<string, string>> _genderList;
        public List<KeyValuePair<string, string>> _ageList;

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

        public List<KeyValuePair<string, string>> GenderList
        {
            get => _genderList;
            set
            {
                _genderList = value;
                RaisePropertyChanged(() => GenderList);
            }
        }

        public List<KeyValuePair<string, string>> AgeList
        {
            get => _ageList;
            set
            {
                _ageList = value;
                RaisePropertyChanged(() => AgeList);
            }
        }

        public ValidatableObject<KeyValuePair<string, string>> SelectedGender
        {
            get => _selectedGender;
            set
            {
                _selectedGender = value;
                RaisePropertyChanged(() => SelectedGender);
            }
        }

        public ValidatableObject<KeyValuePair<string, string>> SelectedAge
        {
            get => _selectedAge;
            set
            {
                _selectedAge = value;
                RaisePropertyChanged(() => SelectedAge);
            }
        }

        public OnBoardingStep4ViewModel()
        {
            // The wrappers and lists must exist before InitializeAsync, because SetDataFields
            // searches _genderList and _ageList and writes into these selections.
            _selectedGender = new ValidatableObject<KeyValuePair<string, string>>();
            _selectedAge = new ValidatableObject<KeyValuePair<string, string>>();

            FillAgeList();
            FillGenderList();
            AddValidations();
        }

        public ICommand ValidateGenderCommand
        {
            get => new Command(() =>
            {
                _selectedGender.Validate();
            });
        }

        public ICommand ValidateAgeCommand
        {
            get => new Command(() =>
            {
                _selectedAge.Validate();
            });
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
        /// When validation fails, nothing is saved and the page stays put, but IsClicked is still
        /// reset so the user can try again.
        /// </summary>
        private async void NavigateToNextStep()
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

            if (Validate())
            {
                SaveData();

                if (OnBoardingProcess.IsLastStep)
                {
                    IsBusy = true;
                }

                await OnBoardingProcess.NextStep();

                IsBusy = false;
            }

            IsClicked = false;
        }

        /// <summary>
        /// There is no validation here, so an incomplete page can still be left backward; SaveData
        /// skips the empty selections.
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
        /// An empty KeyValuePair has a null Key and Value, which IsNullOrWhiteSpace treats as
        /// empty, so a missing choice leaves the stored age or gender unchanged. Age values are the
        /// strings "15" to "122" from FillAgeList, so int.Parse turns "30" into 30.
        /// </summary>
        private void SaveData()
        {
            if(!string.IsNullOrWhiteSpace(SelectedAge.Value.Value))
            {
                OnBoardingProcess.UserOnBoardingProcessData.Age = int.Parse(SelectedAge.Value.Value);
            }

            if(!string.IsNullOrWhiteSpace(SelectedGender.Value.Key))
            {
                OnBoardingProcess.UserOnBoardingProcessData.Gender = SelectedGender.Value.Key;
            }
        }

        private void SetDataFields()
        {
            // The saved gender decides whether anything is restored. The age is found by comparing
            // its string form with the list values, e.g. Age 30 matches the pair ("30", "30").
            // FirstOrDefault yields an empty pair when nothing matches.
            if (!string.IsNullOrEmpty(OnBoardingProcess.UserOnBoardingProcessData.Gender))
            {
                SelectedGender.Value = _genderList.Where(x => x.Key == OnBoardingProcess.UserOnBoardingProcessData.Gender).FirstOrDefault();
                SelectedAge.Value =  _ageList.Where(x => x.Value == OnBoardingProcess.UserOnBoardingProcessData.Age.ToString()).FirstOrDefault();
            }
        }

        public override Task InitializeAsync(object navigationData)
        {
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

        /// <summary>
        /// Builds 108 entries, ages 15 through 122 inclusive, with key and value both equal to the
        /// number as text.
        /// </summary>
        private void FillAgeList()
        {
            var list = new List<KeyValuePair<string, string>>();
            for (int i = 15; i <= 122; i++)
            {
                list.Add(new KeyValuePair<string, string>(i.ToString(), i.ToString()));
            }

            AgeList = list;
        }

        /// <summary>
        /// Keys are the gender codes that SaveData stores; values are localized labels from
        /// AppResources for display.
        /// </summary>
        private void FillGenderList()
        {
            var genders = new Dictionary<string, string>
            {
                { "M", AppResources.LabelMaleGender },
                { "F", AppResources.LabelFemaleGender },
                { "MF", AppResources.LabelMaleToFemale },
                { "FM", AppResources.LabelFemaleToMale }
            };

            GenderList = genders.ToList();
        }

        /// <summary>
        /// Both validations run before the results are combined, so each field shows its own error
        /// message in the same pass instead of stopping at the first failure.
        /// </summary>
        private bool Validate()
        {
            bool isValidAge = _selectedAge.Validate();
            bool isValidGender = _selectedGender.Validate();

            return  (isValidAge && isValidGender);
        }

        /// <summary>
        /// Both rules inspect the Key of the selected pair. For ages, the key equals the value that
        /// SaveData parses.
        /// </summary>
        private void AddValidations()
        {
            _selectedGender.Validations.Add(new IsPropertyNotNullOrEmptyRule<KeyValuePair<string, string>>
            {
                Property = "Key",
                ValidationMessage = AppResources.ErrorGender
            });

            _selectedAge.Validations.Add(new IsPropertyNotNullOrEmptyRule<KeyValuePair<string, string>>
            {
                Property = "Key",
                ValidationMessage = AppResources.ErrorAge
            });
        }
    }
}
