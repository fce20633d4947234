/*
 * Collects height and weight during onboarding, each entered either as one metric number or as two
 * imperial parts, and converts the fields in place when the user switches units. Height uses
 * centimetres or feet plus inches, and weight uses kilograms or stones plus pounds. FeetSelected
 * and KgSelected track the chosen units and are driven by the unit picker indexes. Values are
 * stored in the shared OnBoardingProcess as centimetres or total inches and as kilograms or total
 * pounds, each with a unit string. InitializeAsync restores them from that process; the next
 * command validates before saving, and the previous command saves without validating.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Validations;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class OnBoardingStep5ViewModel : ViewModelBase
    {
        private string _stepName = string.Empty;
        /// <summary>
        /// The Value1 fields hold metric amounts or the larger imperial part (feet, stones) and
        /// carry validation. The Value2 fields hold inches or pounds and are not validated.
        /// </summary>
        private ValidatableObject<string> _heightValue1;
        private string _heightValue2;
        private ValidatableObject<string> _weightValue1;
        private string _weightValue2;
        private bool _hasPrevious;
        /// <summary>
        /// Both start true, matching index 0 of each unit picker, which the unit-change handlers
        /// treat as feet and kilograms.
        /// </summary>
        private bool _feetSelected = true;
        private bool _kgSelected = true;
        private OnBoardingProcess _onBoardingProcess;
        private int _weightUnitSelectedIndex;
        private int _heightUnitSelectedIndex;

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

        public ValidatableObject<string> HeightValue1
        {
            get => _heightValue1;
            set
            {
                _heightValue1 = value;
                RaisePropertyChanged(() => HeightValue1);
            }
        }

        public string HeightValue2
        {
            get => _heightValue2;
            set
            {
                _heightValue2 = value;
                RaisePropertyChanged(() => HeightValue2);
            }
        }

        public ValidatableObject<string> WeightValue1
        {
            get => _weightValue1;
            set
            {
                _weightValue1 = value;
                RaisePropertyChanged(() => WeightValue1);
            }
        }

        public string WeightValue2
        {
            get => _weightValue2;
            set
            {
                _weightValue2 = value;
                RaisePropertyChanged(() => WeightValue2);
            }
        }

        public bool FeetSelected
        {
            get
            {
                return _feetSelected;
            }
            set
            {
                _feetSelected = value;
                RaisePropertyChanged(() => FeetSelected);
            }
        }

        public bool KgSelected
        {
            get
            {
                return _kgSelected;
            }
            set
            {
                _kgSelected = value;
                RaisePropertyChanged(() => KgSelected);
            }
        }

        /// <summary>
        /// Setting the index, whether from the picker or from SetDataFields, immediately converts
        /// the current weight fields to the new unit.
        /// </summary>
        public int WeightUnitSelectedIndex
        {
            get => _weightUnitSelectedIndex;
            set
            {
                _weightUnitSelectedIndex = value;
                RaisePropertyChanged(() => WeightUnitSelectedIndex);
                ProcessWeightUnitChange();
            }
        }

        /// <summary>
        /// Setting the index converts the height fields at once, so it also fires when
        /// SetDataFields restores a centimetre height.
        /// </summary>
        public int HeightUnitSelectedIndex
        {
            get => _heightUnitSelectedIndex;
            set
            {
                _heightUnitSelectedIndex = value;
                RaisePropertyChanged(() => HeightUnitSelectedIndex);
                ProcessHeightUnitChange();
            }
        }

        /// <summary>
        /// The ValidatableObject fields must be created first, because UpdateUnitState writes
        /// through HeightValue1 and WeightValue1.
        /// </summary>
        public OnBoardingStep5ViewModel()
        {
            _heightValue1 = new ValidatableObject<string>();
            _weightValue1 = new ValidatableObject<string>();

            AddValidations();
            UpdateUnitState();
        }

        /// <summary>
        /// Unlike the index setters, this command clears all four entry fields instead of
        /// converting them.
        /// </summary>
        public ICommand UnitChangedCommand => new Command(() => UpdateUnitState());

        public ICommand ValidateHeightCommand => new Command(() => _heightValue1.Validate());

        public ICommand ValidateWeightCommand => new Command(() => _weightValue1.Validate());

        public ICommand NavigateToNextStepCommand => new Command(() => NavigateToNextStep());

        public ICommand NavigateToPreviousStepCommand => new Command(() => NavigateToPreviousStep());

        /// <summary>
        /// Saving happens only after both required values validate. A failure keeps the user on
        /// this step, with IsClicked reset for another try.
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
        /// An unparsable primary entry is cleared along with its secondary part and read as 0, and
        /// nothing is stored unless both height and weight parse to positive numbers. Imperial
        /// inputs are folded into one number: 10 stone 7 gives 10 * 14 + 7 = 147 lbs, and 5 feet 10
        /// gives 5 * 12 + 10 = 70 in. An unparsable secondary entry is cleared and counts as 0.
        /// </summary>
        private void SaveData()
        {
            double height1 = 0;
            double weight1 = 0;
            double height2 = 0;
            double weight2 = 0;

            if (!double.TryParse(_heightValue1.Value, out height1))
            {
                HeightValue1.Value = string.Empty;
                HeightValue2 = string.Empty;
            }

            if (!double.TryParse(_weightValue1.Value, out weight1))
            {
                WeightValue1.Value = string.Empty;
                WeightValue2 = string.Empty;
            }
                
            if (height1 > 0 && weight1 > 0)
            {
                if (!double.TryParse(_heightValue2, out height2))
                {
                    HeightValue2 = string.Empty;
                }

                if (!double.TryParse(_weightValue2, out weight2))
                {
                    WeightValue2 = string.Empty;
                }

                if (KgSelected)
                {
                    OnBoardingProcess.UserOnBoardingProcessData.Weight = weight1;
                    OnBoardingProcess.UserOnBoardingProcessData.WeightUnit = "kg";
                }
                else
                {
                    weight1 = (weight1 * 14) + weight2;
                    OnBoardingProcess.UserOnBoardingProcessData.Weight = weight1;
                    OnBoardingProcess.UserOnBoardingProcessData.WeightUnit = "lbs";
                }

                if (FeetSelected)
                {
                    height1 = (height1 * 12) + height2;
                    OnBoardingProcess.UserOnBoardingProcessData.Height = height1;
                    OnBoardingProcess.UserOnBoardingProcessData.HeightUnit = "in";
                }
                else
                {
                    OnBoardingProcess.UserOnBoardingProcessData.Height = height1;
                    OnBoardingProcess.UserOnBoardingProcessData.HeightUnit = "cm";
                }
            }
        }

        /// <summary>
        /// Restores fields only when a weight was saved, which SaveData does only together with a
        /// height. Unit indexes are set before the values: their setters convert whatever the
        /// fields hold at that moment, and the restored numbers written afterward are not touched.
        /// </summary>
        private void SetDataFields()
        {
            if (OnBoardingProcess.UserOnBoardingProcessData.Weight > 0)
            {
                if (OnBoardingProcess.UserOnBoardingProcessData.WeightUnit == "lbs")
                {
                    WeightUnitSelectedIndex = 1;

                    // The int cast applies to Weight before dividing, so 147 lbs gives 147 / 14 =
                    // 10 stone and 147 % 14 = 7 pounds.
                    int whole = (int)OnBoardingProcess.UserOnBoardingProcessData.Weight / 14;
                    double fraction = OnBoardingProcess.UserOnBoardingProcessData.Weight % 14;

                    WeightValue1.Value = whole.ToString();
                    WeightValue2 = fraction.ToString("0.#");
                }
                else
                {
                    // Kilograms stay at the default picker index, so only the value is written.
                    // The "0.#" format keeps at most one decimal, e.g. 66.67 becomes "66.7".
                    WeightValue1.Value = OnBoardingProcess.UserOnBoardingProcessData.Weight.ToString("0.#");
                    WeightValue2 = string.Empty;
                }

                if (OnBoardingProcess.UserOnBoardingProcessData.HeightUnit == "cm")
                {
                    HeightUnitSelectedIndex = 1;

                    HeightValue1.Value = OnBoardingProcess.UserOnBoardingProcessData.Height.ToString();
                }
                else
                {
                    // Stored total inches are split back into feet and inches, so 70 gives 5 and
                    // 10. The int cast drops any fraction of an inch.
                    HeightValue1.Value = ((int)OnBoardingProcess.UserOnBoardingProcessData.Height / 12).ToString();
                    HeightValue2 = ((int)OnBoardingProcess.UserOnBoardingProcessData.Height % 12).ToString();
                }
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
        /// Empties both parts of height and weight; this runs at construction and through
        /// UnitChangedCommand.
        /// </summary>
        private void UpdateUnitState()
        {
            HeightValue1.Value = string.Empty;
            HeightValue2 = string.Empty;
            WeightValue1.Value = string.Empty;
            WeightValue2 = string.Empty;
        }

        /// <summary>
        /// Both validations run, so height and weight each show their error in one pass. The
        /// secondary fields are never validated.
        /// </summary>
        private bool Validate()
        {
            bool isHeightValid = _heightValue1.Validate();
            bool isWeightValid = _weightValue1.Validate();

            return isHeightValid && isWeightValid;
        }

        /// <summary>
        /// Each primary field gets two rules, IsNotNullOrEmptyRule and then IsPositiveNumber, each
        /// with its own message. The secondary fields get none.
        /// </summary>
        private void AddValidations()
        {
            _heightValue1.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = AppResources.ErrorHeightRequired
            });
            _weightValue1.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = AppResources.ErrorWeightRequired
            });

            _heightValue1.Validations.Add(new IsPositiveNumber<string>
            {
                ValidationMessage = AppResources.ErrorValidHeightRequired
            });
            _weightValue1.Validations.Add(new IsPositiveNumber<string>
            {
                ValidationMessage = AppResources.ErrorValidWeightRequired
            });
        }

        /// <summary>
        /// Index 0 selects kilograms. Switching to kilograms turns stones and pounds into total
        /// pounds and divides by 2.205, so 10 st 7 lb is 147 / 2.205 ≈ 66.7 kg. Switching to stones
        /// multiplies kilograms by 2.205 and splits the result by 14, so 66.7 kg is 147.07 lbs,
        /// shown as 10 stone and "7.1" pounds. An empty primary field clears both parts, and a
        /// parse failure is caught and clears both as well.
        /// </summary>
        private void ProcessWeightUnitChange()
        {
            KgSelected = _weightUnitSelectedIndex == 0;

            try
            {
                if (!string.IsNullOrWhiteSpace(WeightValue1.Value))
                {
                    if (KgSelected)
                    {
                        var total = double.Parse(WeightValue1.Value) * 14;

                        if (!string.IsNullOrWhiteSpace(WeightValue2))
                        {
                            total = total + double.Parse(WeightValue2);
                        }

                        var conversion = total / 2.205;

                        WeightValue1.Value = conversion.ToString("0.#");
                        WeightValue2 = string.Empty;
                    }
                    else
                    {
                        var total = double.Parse(WeightValue1.Value) * 2.205;

                        // The (int) cast binds to total before the division, so the stone count is
                        // a whole-number quotient while the pound part keeps its fraction.
                        int whole = (int)total / 14;
                        double fraction = total % 14;

                        WeightValue1.Value = whole.ToString();
                        WeightValue2 = fraction.ToString("0.#"); 
                    }
                }
                else
                {
                    WeightValue1.Value = string.Empty;
                    WeightValue2 = string.Empty;
                }
                
            }
            catch (Exception)
            {
                WeightValue1.Value = string.Empty;
                WeightValue2 = string.Empty;
            }
        }

        /// <summary>
        /// Index 0 selects feet. Centimetres become inches by dividing by 2.54 and are split by 12,
        /// with the inch part rounded to the nearest whole inch. Feet and inches converted back to
        /// centimetres are rounded to a whole number, e.g. 5 ft 10 in is 70 * 2.54 = 177.8, shown
        /// as 178. Empty or unparsable input clears both fields.
        /// </summary>
        private void ProcessHeightUnitChange()
        {
            FeetSelected = _heightUnitSelectedIndex == 0;

            try
            {
                if (!string.IsNullOrWhiteSpace(HeightValue1.Value))
                {
                    if (FeetSelected)
                    {
                        var total = double.Parse(HeightValue1.Value) / 2.54;

                        int whole = (int)total / 12;
                        double fraction = total % 12;
                        int valuesTotal = (int)fraction;

                        // Rounds the inch part half up: 178 cm is 70.08 in, giving 5 ft and 10.08
                        // in, shown as 10.
                        if (fraction - valuesTotal >= .5)
                            valuesTotal = valuesTotal + 1;

                        // Rounding can reach 12 inches, so the excess carries into feet: 182.8 cm
                        // is 71.97 in, or 5 ft 11.97 in, which rounds to 5 ft 12 and is shown as 6
                        // ft 0.
                        if (valuesTotal == 12)
                        {
                            whole = whole + 1;
                            valuesTotal = 0;
                        }

                        HeightValue1.Value = whole.ToString();
                        HeightValue2 = valuesTotal.ToString(); 
                    }
                    else
                    {
                        var total = double.Parse(HeightValue1.Value) * 12;

                        if(!string.IsNullOrWhiteSpace(HeightValue2))
                        {
                            total = total + double.Parse(HeightValue2);
                        }
                        
                        int conversion = (int)(Math.Round(Math.Round(total * 2.54)));

                        HeightValue1.Value = conversion.ToString();
                        HeightValue2 = string.Empty;
                    }
                }
                else
                {
                    HeightValue1.Value = string.Empty;
                    HeightValue2 = string.Empty;
                }
            }
            catch (Exception)
            {
                HeightValue1.Value = string.Empty;
                HeightValue2 = string.Empty;
            }
        }
    }
}
