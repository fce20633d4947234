/*
 * Tracks a user's place in a list of setup step numbers, read from stored settings as
 * comma-separated text. CurrentStep is a one-based position in that list, not a step number, and
 * GetStep turns each step number into its screen's view model type. NextStep and PreviousStep move
 * the position and navigate, passing this object to each screen so they all fill the same
 * UserOnBoardingProcessData. Calling NextStep on the last entry saves the data instead of moving
 * on.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;

namespace Jalvoria.Core.Helpers
{
	public class OnBoardingProcess
	{
		private int[] _steps;

		public int CurrentStep { get; set; } = 1;
		public int[] Steps => _steps;
		public OnBoardingProcessData UserOnBoardingProcessData { get; set; }
		/// <summary>
		/// An empty list counts as the last step, so NextStep goes straight to saving.
		/// </summary>
		public bool IsLastStep => Steps.Length == 0 || Steps.Length == CurrentStep;
		public bool HasNextStep => Steps.Length > CurrentStep;
		public bool HasPreviousStep => CurrentStep > 1;

		public OnBoardingProcess()
		{
			UserOnBoardingProcessData = new OnBoardingProcessData();

			// For example, a stored "2,4,7" gives [2,4,7]; int.Parse throws if any entry is not a
			// number.
			if (!string.IsNullOrWhiteSpace(Settings.OnBoardingRemainingSteps))
				_steps = Array.ConvertAll(Settings.OnBoardingRemainingSteps.Split(','), int.Parse);
			else
				_steps = new int[0];
		}

		public Type GetInitStep() { return Steps.Length == 0 ? null : GetStep(Steps[0]); }

		public Type GetStep(int step)
		{
			switch (step)
			{
				case 1:
					return typeof ( OnBoardingStep1ViewModel );
				case 2:
					return typeof ( OnBoardingStep2ViewModel );
				case 3:
					return typeof ( OnBoardingStep3ViewModel );
				case 4:
					return typeof ( OnBoardingStep4ViewModel );
				case 5:
					return typeof ( OnBoardingStep5ViewModel );
				case 6:
					return typeof ( OnBoardingStep6ViewModel );
				case 7:
					return typeof ( OnBoardingStep7ViewModel );
			}

			// Any number outside 1 to 7 falls back to the step 7 screen.
			return typeof ( OnBoardingStep7ViewModel );
		}

		public async Task SaveOnBoading()
		{
			var navigationService = ViewModelLocator.Resolve<INavigationService> ();

			try
			{
				var userService = ViewModelLocator.Resolve<IUserService> ();
				await userService.SaveOnBoardingInfo (UserOnBoardingProcessData);

				Settings.OnBoardingDone = true;
			} catch (Exception e)
			{
				await EventLogHelper.LogEvent ("OnBoardingProcess >> SaveOnBoading", e.ToString(), EventLogSeverity.Error);
			} finally
			{
				// This runs even when saving fails, so the user still reaches home, but
				// OnBoardingDone stays unset in that case.
				await navigationService.NavigateToHome ();
			}
		}

		public async Task NextStep()
		{
			if (IsLastStep)
				await SaveOnBoading ();
			else if (HasNextStep)
			{
				CurrentStep++;
				await NavigateToStep ();
			}
		}

		public async Task PreviousStep()
		{
			if (HasPreviousStep)
			{
				CurrentStep--;
				await NavigateToStep ();
			}
		}

		private async Task NavigateToStep()
		{
			var navigationService = ViewModelLocator.Resolve<INavigationService> ();
			await navigationService.NavigateToAsyncByType (GetStep (_steps[CurrentStep - 1]), this, true);
		}

		public string GetCurrentStepName()
		{
			if (Steps.Length == 0 || (CurrentStep == 1 && Steps[0] == 1))
				return AppResources.ButtonNext;
			if (Steps.Length == CurrentStep)
				return AppResources.ButtonDone;

			// Step 1 is left out of the count when it starts the list: for [1,3,5] at CurrentStep
			// 2 this shows "Next (1/2)".
			return $"{AppResources.ButtonNext} ({(Steps[0] == 1 ? CurrentStep - 1 : CurrentStep)}/{(Steps[0] == 1 ? Steps.Length - 1 : Steps.Length)})";
		}
	}
}
