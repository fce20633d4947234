/*
 * Hosts the app's master-detail shell. The constructor installs placeholder pages. On first
 * appearance, the main menu view's view model is initialized and the view becomes the master. Each
 * appearance then reads a notification target stored in Settings, clears it and opens the matching
 * screen through the navigation service. While the page is visible it listens to a static
 * SampleSelected event so other code can slide the menu open, and a static helper lets callers
 * await an action posted to the UI thread.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;

using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootView : MasterDetailPage
    {
        private bool _showWelcome;

        /// <summary>
        /// Starts true in the constructor and is cleared on the first InitializeMasterDetail run,
        /// so the main menu is built only once per RootView instance.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Delegates to the main constructor with false.
        /// </summary>
        public RootView() : this(false)
        {
        }

        public RootView(bool sayWelcome)
        {
            InitializeComponent();

            _isLoaded = true;
            _showWelcome = sayWelcome;

            // Xamarin.Forms requires the Master page of a MasterDetailPage to have a Title, so the
            // placeholder sets one until the real menu replaces it.
            Master = new ContentPage { Title = "Jalvoria" };
            // Wrapped in a navigation page so the detail side has a navigation stack from the
            // start.
            Detail = NavigationPageHelper.Create(new ContentPage());
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Turns off the swipe that opens the menu on iOS, so the menu opens only through
                // code such as the SampleSelected handler.
                IsGestureEnabled = false;
            }

            // Subscribed on every appearance and removed in OnDisappearing, so the handler is
            // attached at most once while the page is shown.
            Jalvoria.Core.ViewModels.Utility.UIDataCoordinator.SampleSelected += SampleCoordinator_SampleSelected;

            // Not awaited: OnAppearing returns while the menu setup and any notification
            // navigation are still running.
            InitializeMasterDetail();

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Jalvoria.Core.ViewModels.Utility.UIDataCoordinator.SampleSelected -= SampleCoordinator_SampleSelected;

        }

        private async void InitializeMasterDetail()
        {
            if (_isLoaded)
            {
                // Cleared before the await, so an appearance that happens while initialization is
                // pending does not build a second menu.
                _isLoaded = false;

                var meainMenu = new MainMenuView();

                // The menu's view model is initialized with no parameter before the view is shown
                // as Master, so its data is ready when the menu first opens.
                await (meainMenu.BindingContext as ViewModelBase).InitializeAsync(null);

                Master = meainMenu;

            }

            // Only a non-empty stored target leads to navigation. If no keyword below matches, the
            // value stays stored and nothing happens.
            if (Settings.LocalNotificationDetailPage != string.Empty)
            {
                // Keeps only the text before the first '|'. For "A|B", value is "A"; a string
                // without '|' is used whole.
                var value = (Settings.LocalNotificationDetailPage.Contains("|")) ? Settings.LocalNotificationDetailPage.Split('|')[0] : Settings.LocalNotificationDetailPage;
                var value1 = (Settings.LocalNotificationDetailPage.Contains("|")) ? Settings.LocalNotificationDetailPage.Split('|')[1] : string.Empty;
                // Matching uses Contains and the first branch that matches wins, so branch order
                // decides the result when one keyword also occurs inside another.
                if (value.Contains(Settings.UserMedicineReminder))
                {
                    // Cleared before navigating, so a later appearance of this page does not
                    // replay the same notification.
                    Settings.LocalNotificationDetailPage = string.Empty;
                    // Yields briefly before the navigation call. The same order is used in every
                    // branch.
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<MedicinesListViewModel>();
                }
                else if (value.Contains(Settings.UserAppointmentReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AppointmentsListViewModel>();
                }
                else if (value.Contains(Settings.UserProcedureReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<ProceduresListViewModel>();
                }
                else if (value.Contains(Settings.UserImmunisationReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<ImmunisationsListViewModel>();
                }
                else if (value.Contains(Settings.NoConditionAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AddConditionViewModel>();
                }
                else if (value.Contains(Settings.NoConditionSeverityAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    // Opens the tracker entry screen with a fixed string parameter. The sibling
                    // branches pass other fixed values to the same view model.
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(typeof(TrackerEntryViewModel),"4");
                }
                else if (value.Contains(Settings.NoConditionRelatedTrackerUpdatedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<TrackerViewModel>();
                }
                else if (value.Contains(Settings.NoTreatmentAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AddMedicineViewModel>();
                }
                else if (value.Contains(Settings.NoTreatmentEffectivenessAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(typeof(TrackerEntryViewModel), "5");
                }
                else if (value.Contains(Settings.NoAllergyAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AddAllergyViewModel>();
                }
                else if (value.Contains(Settings.NoAllergySeverityAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(typeof(TrackerEntryViewModel), "1");
                }
                else if (value.Contains(Settings.NoSymptomAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AddSymptomViewModel>();
                }
                else if (value.Contains(Settings.NoSymptomSeverityAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(typeof(TrackerEntryViewModel), "2");
                }
                else if (value.Contains(Settings.NoSideEffectAddedReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AddSideEffectViewModel>();
                }
                else if (value.Contains(Settings.AppointmentConfirmationReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AddAppointmentViewModel>();
                }
                else if (value.Contains(Settings.AppointmentConditionAssociationReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<AppointmentsListViewModel>();
                }else if(value.Contains(Settings.ProcedureConfirmationReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<ProceduresListViewModel>();
                }
                else if (value.Contains(Settings.ProcedureConditionAssociationReminder))
                {
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<ProceduresListViewModel>();
                }
                else if (value.Contains(Settings.TrackerReminder))
                {
                    // Takes the text after the first '?' in the segment before '|'. For "x?12" the
                    // id is "12". If the segment has no '?', indexing [1] throws.
                    var trackerId = value.Split('?')[1];
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    // The id extracted above is passed as the navigation parameter, unlike the
                    // parameterless branches.
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<TrackerEntryViewModel>(trackerId);
                }
                else if (value.Contains(Settings.LabtestReminder))
                {
                    // Same extraction as the tracker branch, but the id is passed to the lab test
                    // entry screen.
                    var trackerId = value.Split('?')[1];
                    Settings.LocalNotificationDetailPage = string.Empty;
                    await Task.Delay(10);
                    await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<LabTestEntryViewModel>(trackerId);
                }


            }
        }


        /// <summary>
        /// Lets callers await work that must run on the UI thread. The action is queued with
        /// Device.BeginInvokeOnMainThread, and the returned task completes only after it has run.
        /// </summary>
        public static Task BeginInvokeOnMainThreadAsync(Action action)
        {
            // Typed as object only because a result type is required; the task carries no value,
            // so null is set on success.
            var completitionSource = new TaskCompletionSource<object>();

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                    completitionSource.SetResult(null);
                }
                catch (Exception ex)
                {
                    // An exception thrown by the action is placed on the task instead of escaping
                    // on the UI thread, so it surfaces where the caller awaits.
                    completitionSource.SetException(ex);
                }
            });

            return completitionSource.Task;
        }

        /// <summary>
        /// Replaces the whole detail side with a fresh navigation page around the given page,
        /// dropping the previous detail stack, and closes the menu.
        /// </summary>
        void LaunchSampleInDetail(Page page, bool animated)
        {
            Detail = NavigationPageHelper.Create(page);
            IsPresented = false;
        }

        void SampleCoordinator_SampleSelected(object sender, SampleEventArgs e)
        {
            // Only a selection whose PageType is RootView is handled, and it opens the menu.
            // Selections of any other type are ignored here.
            if (e.Sample.PageType == typeof(RootView))
            {
                IsPresented = true;
                return;
            }
        }
    }
}
