using UXDivers.Artina.Shared;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.Services.Users;
using System.Windows.Input;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Helpers.Menu;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.Views.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Jalvoria.Core.ViewModels.Devices;

namespace Jalvoria.Core.ViewModels.Dashboard
{
	public class TodayFeedViewModel : ViewModelBase
	{
		private IUserService _userService;
		private ITrackerService _trackerService;
		private NoRecordDataItem _noRecordData;
		private bool _noDataFound;

		public string _timelineUrl = GlobalSetting.IonicAppUrl + "/today";
		private Func<string, Task<string>> _evaluateJavascript;
		private Guid _changeProfilePhoto = Guid.Empty;
		public string _timelineSource = string.Empty;
		public Func<string, Task<string>> EvaluateJavascript
		{
			get
			{
				return _evaluateJavascript;
			}
			set
			{
                _evaluateJavascript = value;
			}
		}
		public string TimelineSource
        {
            get { return _timelineUrl; }
            set { _timelineUrl = value; }
        }
		public NoRecordDataItem NoRecordData
		{
			get => _noRecordData;
			set
			{
				_noRecordData = value;
				RaisePropertyChanged(() => NoRecordData);
			}
		}
		public bool NoDataFound
		{
			get => _noDataFound;
			set
			{
				_noDataFound = value;
				RaisePropertyChanged(() => NoDataFound);
			}
		}
		public Guid ChangeProfilePhoto
		{
			get => _changeProfilePhoto;
			set
			{
				_changeProfilePhoto = value;
				RaisePropertyChanged(() => ChangeProfilePhoto);
			}
		}

		public TodayFeedViewModel(
			IUserService userService,
			ITrackerService trackerService)
		{
			_userService = userService;
			_trackerService = trackerService;

			_noRecordData = new NoRecordDataItem
			{
				ButtonCaption = AppResources.ButtonAddTracker,
				PageTitle = AppResources.MyHealthTimelineViewTitle,
				Heading = AppResources.StringNothingYetHere,
				Icon = "\uEA31",
				PageType = typeof(TrackerViewModel),
				NavigationParameter = "open-add-tracker",
				IsAddLandingPage = true,
				Description1 = AppResources.NoDataViewStringTimelineDescription1,
				Description2 = string.Empty,
				ShowButton = Settings.AddTrackersOption
			};
        }

		public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
		public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

		private async Task Navigated(WebNavigatedEventArgs param)
        {
			try
			{
                if (!string.IsNullOrWhiteSpace(TimelineSource))
                {
                    IsLoaded = true;
                }

				IsBusy = false;
            }
			catch (Exception ex)
			{
				await EventLogHelper.LogEvent("TodayFeedViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

		private async  Task Navigating(WebNavigatingEventArgs param)
		{
			try
			{
				param.Cancel = true;
				if (IsClicked)
					return;

				IsBusy = true;
				IsClicked = true;

				if (!IsFeedHost(param.Url))
				{
					await Launcher.OpenAsync(param.Url);
				}
				else if (param.Url.ToLower().Contains("/pwa/"))
				{
					var splitArray = param.Url.Split('/');
					var typeString = splitArray[5];
					var entryId = splitArray.Length >= 8 ? splitArray[7] : string.Empty;

					var actionString = splitArray[4];
					var id = splitArray[6];
					if (actionString == TodayAction.Add.ToString().ToLower())
					{
						await NavigateToView(id, entryId, typeString, TodayAction.Add);
					}
					else if (actionString == TodayAction.View.ToString().ToLower())
					{
						await NavigateToView(id, entryId, typeString, TodayAction.View);
					}
					else if (actionString == TodayAction.Update.ToString().ToLower())
					{
						await NavigateToView(id, entryId, typeString, TodayAction.Update);
					}
				}


			} 
			catch( Exception ex)
			{
				await EventLogHelper.LogEvent("TodayFeedViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }

			IsClicked = false;
			IsBusy = false;
		}

		private static bool IsFeedHost(string url)
		{
			return Uri.TryCreate(url, UriKind.Absolute, out var uri)
				&& uri.Scheme == Uri.UriSchemeHttps
				&& (string.Equals(uri.Host, "pwa.jalvoria.example", StringComparison.OrdinalIgnoreCase)
					|| string.Equals(uri.Host, "app.jalvoria.example", StringComparison.OrdinalIgnoreCase));
		}

		public async Task InitializeDeviceSync()
		{
			await DeviceHelper.InitializeDeviceSync();
		}

		public override async Task InitializeAsync(object navigationData)
		{
			NoDataFound = false;
			await CheckSubscriptionStatus();
			await base.InitializeAsync(navigationData);
		}

		private async Task NavigateToView(string id, string entryId, string type, TodayAction action)
		{
			if (type == TodayDataType.Appointment.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddAppointmentViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Appointment });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddAppointmentViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Appointment });
            }
			else if (type == TodayDataType.Condition.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddConditionViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Condition });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddConditionViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Condition });
            }
			else if (type == TodayDataType.Symptom.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddSymptomViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Symptom });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddSymptomViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Symptom });
            }
			else if (type == TodayDataType.Medicine.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddMedicineViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Medicine });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddMedicineViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Medicine });
            }
			else if (type == TodayDataType.SideEffect.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddSideEffectViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.SideEffect });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddSideEffectViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.SideEffect });
            }
			else if (type == TodayDataType.Allergy.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddAllergyViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Allergy });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddAllergyViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Allergy });
            }
			else if (type == TodayDataType.Immunisation.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddImmunisationViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Immunisation });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddImmunisationViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Immunisation });
            }
			else if (type == TodayDataType.Procedure.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddProcedureViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Procedure });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddProcedureViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Procedure });
            }
			else if (type == TodayDataType.Observation.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddObservationViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Observation });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddObservationViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.Observation });
            }
			else if (type == TodayDataType.FamilyHistory.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<AddFamilyHistoryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.FamilyHistory });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<AddFamilyHistoryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = string.Empty, DataType = TodayDataType.FamilyHistory });
            }
			else if (type == TodayDataType.Tracker.ToString().ToLower())
			{
				if (action == TodayAction.View)
					await NavigationService.NavigateToModalAsync<TrackerHistoryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, EntryId = entryId, DataType = TodayDataType.Tracker });
                else if (action == TodayAction.Add || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Tracker });
            }
			else if (type == TodayDataType.Nutrition.ToString().ToLower())
			{
				if (action == TodayAction.View || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<TrackerHistoryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, EntryId = entryId, DataType = TodayDataType.Nutrition });
                else if (action == TodayAction.Add)
					await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Nutrition });
            }
			else if (type == TodayDataType.LabResult.ToString().ToLower())
            {
				if (action == TodayAction.View)
					await NavigationService.NavigateToModalAsync<LabTestHistoryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, EntryId = entryId, DataType = TodayDataType.LabResult });
                else if (action == TodayAction.Add || action == TodayAction.Update)
					await NavigationService.NavigateToModalAsync<LabTestEntryViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.LabResult });
            }
			else if (type == TodayDataType.Insights.ToString().ToLower())
			{
				if(id == "11f714af-98f1-400b-b817-279c59cdaf97" || id == "cc99082e-9d43-433b-a593-faf6dc8afa83" || id == "3e1d8ed5-dab9-4037-9cd9-eccdd41a0752"
					|| id == "42749069-eebb-4c35-a46b-4d650e30b444" || id == "c01848c3-2f8f-4701-aab0-b70655939870" || id == "d82991de-3fb6-48e1-931c-86178368a660")
				{
					await NavigationService.NavigateToModalAsync<TrackerChartViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, EntryId = entryId, DataType = TodayDataType.Tracker });
				}
				else
					await NavigationService.NavigateToModalAsync<MyHealthTabbedViewModel>(new Helpers.Navigation.TodayNavigationArgs { Id = id, DataType = TodayDataType.Insights });
			}
			else if (type == TodayDataType.TodayBlock.ToString().ToLower())
			{
				if (action == TodayAction.Update)
				{
					var postModel = new UserOverallHealthEntryInput();
					postModel.RecordDate = DateTime.Now;
					postModel.Value = int.Parse(entryId);
					await _trackerService.PostOverallHealth(postModel);
				}
			}
			else if (type == TodayDataType.Reminders.ToString().ToLower())
			{
				var dialog = new ActionSheetView();
				var dialogViewModel = new ActionSheetViewModel();
				var menu = new JalvoriaMenu();
				await dialogViewModel.InitializeAsync(menu.GetRemindersMenu());
				dialog.BindingContext = dialogViewModel;
				await PopupNavigation.Instance.PushAsync(dialog);
			}
			else if (type == TodayDataType.Covid19.ToString().ToLower())
            {
				await _trackerService.EnableAllCovid19Trackers();
				await ShowSuccess();
			}
			else if (type == TodayDataType.Device.ToString().ToLower())
			{
				await NavigationService.NavigateToModalAsync<DeviceViewModel>();
			}
		}

		public override async Task Reload(object args = null)
        {
			IsBusy = true;
			await EvaluateJavascript("window.todayPageReference.zone.run(() => {window.todayPageReference.refreshTodayFunction();});");
			if (args != null)
            {
				var data = (Helpers.Navigation.TodayNavigationArgs)args;
				if (data.DataType == TodayDataType.Appointment)
                {
					MessagingCenter.Send(((App)Application.Current), "OnAppointmentUpdated");
					MessagingCenter.Unsubscribe<App>(((App)Application.Current), "OnAppointmentUpdated");
				}
				else if (data.DataType == TodayDataType.Medicine)
				{
					MessagingCenter.Send(((App)Application.Current), "OnMedicineUpdated");
					MessagingCenter.Unsubscribe<App>(((App)Application.Current), "OnMedicineUpdated");
				}
				else if (data.DataType == TodayDataType.Immunisation)
				{
					MessagingCenter.Send(((App)Application.Current), "OnImmunisationUpdated");
					MessagingCenter.Unsubscribe<App>(((App)Application.Current), "OnImmunisationUpdated");
				}
				else if (data.DataType == TodayDataType.Procedure)
				{
					MessagingCenter.Send(((App)Application.Current), "OnProcedureUpdated");
					MessagingCenter.Unsubscribe<App>(((App)Application.Current), "OnProcedureUpdated");
				}
			}
			IsBusy = false;
			await base.Reload();
		}

		public async Task CheckSubscriptionStatus()
		{
			if (GlobalSetting.Instance.AppIdentifier != AppIdentifiers.JalvoriaPartnerApp)
				return;

			var subscriptionStatus = await _userService.GetSubscriptionStatus(Device.RuntimePlatform == Device.Android ? Models.Platform.Android : Models.Platform.Ios);

			if (subscriptionStatus.RunSubscribeDowngradeWizard)
			{
				if (!string.IsNullOrWhiteSpace(Settings.SubUsername))
					await LoginHelper.SwitcBackToMainUser();

				await NavigationService.NavigateToAsync<SubscriptionDowngradeViewModel>(subscriptionStatus, true);
			}
			if (subscriptionStatus.RunSubAccountSubscribeDowngradeWizard)
			{
				await NavigationService.NavigateToAsync<SubscriptionDowngradeViewModel>(subscriptionStatus, true);
               
			}
		}

		public void ReloadProfilePic()
        {
            ChangeProfilePhoto = Guid.NewGuid();
		}
	}
}
