/*
 * Builds the app's Autofac container and uses it to give each Xamarin.Forms view its view model.
 * RegisterDependencies registers the view model types and the service interfaces, then replaces
 * any earlier container. Resolve and the AutoWireViewModel attached property both read that one
 * static container, so RegisterDependencies has to run before either is used. When a view's
 * AutoWireViewModel value changes, the change handler works out the view model's type name from
 * the view's own type by a naming convention. It then resolves that type and assigns it as the
 * view's BindingContext, and Autofac fills the view model's constructor parameters from the
 * registered services.
 */
using System;
using System.Globalization;
using System.Reflection;
using Autofac;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.AppSettings;
using Jalvoria.Core.Services.Condition;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.Services.Dialog;
using Jalvoria.Core.Services.Identity;
using Jalvoria.Core.Services.Journal;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.Services.MyCharts;
using Jalvoria.Core.Services.Notification;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.Services.Utility;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.Services.Appointment;
using Jalvoria.Core.Services.FileVault;
using Jalvoria.Core.Services.FamilyHistory;
using Jalvoria.Core.Services.Goals;
using Jalvoria.Core.Services.Observation;
using Jalvoria.Core.Services.SideEffect;
using Jalvoria.Core.Services.Symptom;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Services.Allergy;
using Jalvoria.Core.Services.Immunisation;
using Jalvoria.Core.Services.Medicine;
using Jalvoria.Core.Services.Procedure;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Navigation;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.ViewModels.Devices;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Trends;
using Jalvoria.Core.ViewModels.Help;
using Jalvoria.Core.ViewModels.Tormeto;
using Jalvoria.Core.ViewModels.Viewer;
using Jalvoria.Core.ViewModels.Insights;
using Jalvoria.Core.ViewModels.SocialNetworking;
using Jalvoria.Core.ViewModels.CircleOfCare;

namespace Jalvoria.Core.ViewModels.Base
{
    /// <summary>
    /// Static, so there is one container per process, shared by every auto-wired view and every
    /// caller of Resolve.
    /// </summary>
    public static class ViewModelLocator
    {
        #region Attached properties

        /// <summary>
        /// Attached bool property with a default of false. Xamarin.Forms calls
        /// OnAutoWireViewModelChanged only when the stored value actually changes, so setting it to
        /// true on a new view starts the wiring. The handler does not read newValue, so a later
        /// change from true back to false also runs the lookup.
        /// </summary>
        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), default(bool),
                propertyChanged: OnAutoWireViewModelChanged);

        /// <summary>
        /// Getter half of the attached-property pair that XAML uses; it returns false for any
        /// object on which the property was never set.
        /// </summary>
        public static bool GetAutoWireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(ViewModelLocator.AutoWireViewModelProperty);
        }

        /// <summary>
        /// Setter half of the pair; calling it with true on a view whose value is still false is
        /// what starts the view model lookup and binding.
        /// </summary>
        public static void SetAutoWireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(ViewModelLocator.AutoWireViewModelProperty, value);
        }

        #endregion    

        #region Autofac Container

        /// <summary>
        /// The one container that Resolve and the auto-wiring handler both read. It is null until
        /// RegisterDependencies has run, so using either one earlier throws a
        /// NullReferenceException, which the handler catches and drops.
        /// </summary>
        private static IContainer _container;

        public static bool UseMockService { get; set; }

        /// <summary>
        /// Builds a new container from scratch on every call by repeating all the registrations
        /// below, then disposes the old container and swaps in the new one. A second call therefore
        /// produces new shared services, and objects resolved from the old container belong to a
        /// disposed container.
        /// </summary>
        public static void RegisterDependencies(bool useMockServices)
        {
            // All registrations collect in this builder first; Resolve sees none of them until
            // Build runs at the end of the method.
            var builder = new ContainerBuilder();

            // View models
            builder.RegisterType<SignUpViewModel>();
            // View models are registered by concrete type with no lifetime given, so Autofac
            // creates a new instance on every resolve. Each page that auto-wires therefore gets
            // its own view model and shares no view model state with earlier pages.
            builder.RegisterType<LoginViewModel>();
            builder.RegisterType<TokenLoginViewModel>();
            builder.RegisterType<VerificationViewModel>();

            builder.RegisterType<OnBoardingStep1ViewModel>();
            builder.RegisterType<OnBoardingStep2ViewModel>();
            builder.RegisterType<OnBoardingStep3ViewModel>();
            builder.RegisterType<OnBoardingStep4ViewModel>();
            builder.RegisterType<OnBoardingStep5ViewModel>();
            builder.RegisterType<OnBoardingStep6ViewModel>();
            builder.RegisterType<OnBoardingStep7ViewModel>();

            builder.RegisterType<PasswordRecoveryViewModel>();
            builder.RegisterType<TermsAppViewModel>();

            builder.RegisterType<TestViewModel>();
            builder.RegisterType<TermsOfUseViewModel>();
            builder.RegisterType<PrivacyPolicyViewModel>();
            builder.RegisterType<DeleteMyAccountViewModel>();
            builder.RegisterType<UserAccountPlanViewModel>();
            builder.RegisterType<AppConsentViewModel>();
            builder.RegisterType<JalvoriaConsentViewModel>();
            builder.RegisterType<SubscriptionUpgradeViewModel>();
            builder.RegisterType<SubscriptionDowngradeViewModel>();
            builder.RegisterType<TermsPoliciesConsentViewModel>();
            builder.RegisterType<AlreadyRegisteredViewModel>();

            builder.RegisterType<UserLoginProfileViewModel>();
            builder.RegisterType<PrivacyPolicyAppViewModel>();
            builder.RegisterType<DisclaimerViewModel>();
            builder.RegisterType<PoweredByViewModel>();
            // Two different classes share the short name NewsViewModel, so this one and the
            // Tormeto one further down are written with their namespace. Each is registered under
            // its own type, so auto-wiring picks whichever one the view's namespace maps to.
            builder.RegisterType<About.NewsViewModel>();
            builder.RegisterType<CustomLinksViewModel>();
            builder.RegisterType<LogoutViewModel>();
            builder.RegisterType<ProfileViewModel>();
            builder.RegisterType<MyHealthMenuViewModel>();

            builder.RegisterType<PrivacyComplianceViewModel>();
            builder.RegisterType<MyDataViewModel>();

            builder.RegisterType<PrivacySettingViewModel>();
            builder.RegisterType<ManageContributingRequestViewModel>();
            builder.RegisterType<UploadProfilePhotoViewModel>();
            builder.RegisterType<TrackerViewModel>();
            builder.RegisterType<TrackerMenuViewModel>();
            builder.RegisterType<TrackerSubCategoryMenuViewModel>();
            builder.RegisterType<TrackerListMenuViewModel>();
            builder.RegisterType<ConnectGoogleFitViewModel>();
            builder.RegisterType<TrackerEntryViewModel>();
            builder.RegisterType<UploadTrackerImageViewModel>();
            builder.RegisterType<DeleteTrackerImageViewModel>();
            builder.RegisterType<DeviceActionViewModel>();
            builder.RegisterType<TrackerFilterViewModel>();
            builder.RegisterType<TrackerGoalViewModel>();
            builder.RegisterType<TrackerReminderViewModel>();
            builder.RegisterType<TrackerChartViewModel>();
            builder.RegisterType<TrackerHistoryViewModel>();
            builder.RegisterType<LabTestEntryViewModel>();
            builder.RegisterType<LabTestMenuViewModel>();
            builder.RegisterType<LabTestViewModel>();
            builder.RegisterType<LabTestListMenuViewModel>();
            builder.RegisterType<LabTestListMenuViewModel>();
            builder.RegisterType<LabTestReminderViewModel>();
            builder.RegisterType<LabTestChartViewModel>();
            builder.RegisterType<LabTestHistoryViewModel>();
            builder.RegisterType<DeviceViewModel>();
            builder.RegisterType<DeviceListMenuViewModel>();
            builder.RegisterType<SwitchProfileViewModel>();
            builder.RegisterType<MyHealthTimelineViewModel>();
            builder.RegisterType<MyHealthViewModel>();
            builder.RegisterType<MyHealthTimelineHelpPopupViewModel>();
            builder.RegisterType<DashboardViewModel>();
            builder.RegisterType<DashboardCardsViewModel>();
            builder.RegisterType<DashboardMultipleTilesViewModel>();
            builder.RegisterType<MyHealthTabbedViewModel>();
            builder.RegisterType<TodayFeedViewModel>();
            builder.RegisterType<HomeMenuViewModel>();
            builder.RegisterType<RootViewModel>();
            builder.RegisterType<MainMenuViewModel>();
            builder.RegisterType<OptionsMenuViewModel>();
            builder.RegisterType<MoreMenuViewModel>();
            builder.RegisterType<WelcomeStarterViewModel>();
            builder.RegisterType<ActionSheetViewModel>();
            builder.RegisterType<PartnerHomepageViewModel>();

            builder.RegisterType<InsightsMenuViewModel>();
            builder.RegisterType<InsightsHomeViewModel>(); 
            builder.RegisterType<TrendsMenuViewModel>();

            builder.RegisterType<MyChartsViewModel>();
            builder.RegisterType<MyChartsDetailViewModel>();
            builder.RegisterType<UserHealthRecordViewModel>();
            builder.RegisterType<BasicsViewModel>();
            builder.RegisterType<ManageHealthRecordViewModel>(); 
            builder.RegisterType<ConditionsListViewModel>();
            builder.RegisterType<AppointmentsListViewModel>();
            builder.RegisterType<SymptomsListViewModel>();
            builder.RegisterType<ConditionInsightsViewModel>();
            builder.RegisterType<AllergiesListViewModel>();
            builder.RegisterType<FamilyHistoryListViewModel>();
            builder.RegisterType<ImmunisationsListViewModel>();
            builder.RegisterType<MedicinesListViewModel>();
            builder.RegisterType<ObservationsListViewModel>();
            builder.RegisterType<ProceduresListViewModel>();
            builder.RegisterType<SideEffectsListViewModel>();
            builder.RegisterType<FileVaultListViewModel>();
            builder.RegisterType<HealthRecordHomeViewModel>();
            builder.RegisterType<AddAllergyViewModel>();
            builder.RegisterType<AddConditionViewModel>();
            builder.RegisterType<AddSymptomViewModel>();
            builder.RegisterType<AddMedicineViewModel>();
            builder.RegisterType<AddSideEffectViewModel>();
            builder.RegisterType<AddImmunisationViewModel>();
            builder.RegisterType<AddProcedureViewModel>();
            builder.RegisterType<AddObservationViewModel>();
            builder.RegisterType<AddFamilyHistoryViewModel>();
            builder.RegisterType<AddFileVaultViewModel>();
            builder.RegisterType<AddAppointmentViewModel>();
            builder.RegisterType<HealthRecordDetailViewModel>();

            builder.RegisterType<ContributorViewModel>();
            builder.RegisterType<AddContributorViewModel>();
            builder.RegisterType<MyProfileViewModel>();
            builder.RegisterType<EditProfileViewModel>();
            builder.RegisterType<AddSubAccountViewModel>();
            builder.RegisterType<EmailSettingViewModel>();
            builder.RegisterType<EditPasswordViewModel>();
            builder.RegisterType<FriendsViewModel>();
            builder.RegisterType<InboxViewModel>();

            builder.RegisterType<AddJournalViewModel>();
            builder.RegisterType<JournalListViewModel>();

            builder.RegisterType<HealthRecordFiltersViewModel>();
            builder.RegisterType<HealthRecordFiltersWebViewModel>(); 
            builder.RegisterType<HealthRecordViewSelectionViewModel>();

            builder.RegisterType<ActivityTrendViewModel>();
            builder.RegisterType<NutritionTrendViewModel>();  
            builder.RegisterType<BloodPressureTrendViewModel>();
            builder.RegisterType<CaloriesTrendViewModel>();  
            builder.RegisterType<MyCycleTrendViewModel>(); 

            builder.RegisterType<SleepTrendViewModel>();
            builder.RegisterType<WeightTrendViewModel>();
            builder.RegisterType<QOLTrendViewModel>();  

            builder.RegisterType<IconsViewModel>();
            builder.RegisterType<NoDataViewModel>();
            builder.RegisterType<WalkthroughFlatViewModel>();
            builder.RegisterType<WalkthroughMainViewModel>();
            builder.RegisterType<WalkthroughViewModel>();
            builder.RegisterType<WalkthroughIllustrationViewModel>();
            builder.RegisterType<UpdateAppViewModel>();
            builder.RegisterType<NotConnectedViewModel>();
            builder.RegisterType<HelpViewModel>();
            builder.RegisterType<About.SendFeedbackViewModel>();
            builder.RegisterType<HealthKitDataViewModel>();
            builder.RegisterType<MaintenanceViewModel>();

            builder.RegisterType<LocalNotificationViewModel>();
            builder.RegisterType<StudyWelcomeViewModel>();
            builder.RegisterType<MyNotificationsViewModel>();
            builder.RegisterType<SharedHealthRecordListViewModel>();
            builder.RegisterType<SharedHealthRecordViewModel>();
            builder.RegisterType<SharedChartViewModel>();
            builder.RegisterType<SharedDocumentViewModel>();
            builder.RegisterType<SharedNoteViewModel>();

            builder.RegisterType<CommunitiesViewModel>();
            builder.RegisterType<CommunitiesByCategoryViewModel>();
            builder.RegisterType<CommunityViewModel>();
            builder.RegisterType<CommunitiesHomeViewModel>();
            builder.RegisterType<JoinNewCommunityViewModel>(); 

            builder.RegisterType<SupportResearchViewModel>();
            builder.RegisterType<AboutUsViewModel>();
            builder.RegisterType<Tormeto.NewsViewModel>();
            builder.RegisterType<FaqsViewModel>();
            builder.RegisterType<AboutUsMenuViewModel>();
            builder.RegisterType<SourceOfSupportViewModel>();

            builder.RegisterType<CircleOfCareHomeViewModel>();
            builder.RegisterType<ContributingViewModel>();
            builder.RegisterType<HealthRecordSharingViewModel>();
            builder.RegisterType<MyContributorViewModel>();
            builder.RegisterType<EditContributorViewModel>();
            builder.RegisterType<ShareHealthRecordViewModel>();
            builder.RegisterType<ShareHealthRecordOptionsViewModel>();
            builder.RegisterType<CarerModeViewModel>(); 
             

            // Services registrations
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            // Services without SingleInstance, such as this one, are built again for each consumer
            // that resolves them. Of the services here, only the navigation service above and the
            // user service below are single shared instances.
            builder.RegisterType<DialogService>().As<IDialogService>();
            builder.RegisterType<RequestProvider>().As<IRequestProvider>();
            builder.RegisterType<IdentityService>().As<IIdentityService>();
            // One shared instance for the container's lifetime, so every view model that takes
            // IUserService gets the same object and any state it keeps.
            builder.RegisterType<UserService>().As<IUserService>().SingleInstance();
            builder.RegisterType<UtilityService>().As<IUtilityService>();
            builder.RegisterType<LocalReminderService>().As<ILocalReminderService>();
            // Each service is exposed only as its interface, so consumers must ask for the
            // interface. Resolving the concrete class directly fails as not registered.
            builder.RegisterType<HealthRecordService>().As<IHealthRecordService>();
            builder.RegisterType<ConditionService>().As<IConditionService>();
            builder.RegisterType<MyHealthService>().As<IMyHealthService>();
            builder.RegisterType<AppointmentService>().As<IAppointmentService>();
            builder.RegisterType<SymptomService>().As<ISymptomService>();
            builder.RegisterType<AllergyService>().As<IAllergyService>();
            builder.RegisterType<FamilyHistoryService>().As<IFamilyHistoryService>();
            builder.RegisterType<ImmunisationService>().As<IImmunisationService>();
            builder.RegisterType<MedicineService>().As<IMedicineService>();
            builder.RegisterType<ObservationService>().As<IObservationService>();
            builder.RegisterType<ProcedureService>().As<IProcedureService>();
            builder.RegisterType<SideEffectService>().As<ISideEffectService>();
            builder.RegisterType<TrackerService>().As<ITrackerService>();
            builder.RegisterType<LabTestService>().As<ILabTestService>();
            builder.RegisterType<DeviceService>().As<IDeviceService>();
            builder.RegisterType<FileVaultService>().As<IFileVaultService>();
            builder.RegisterType<GoalService>().As<IGoalService>();
            builder.RegisterType<JournalService>().As<IJournalService>();
            builder.RegisterType<MyChartsService>().As<IMyChartsService>();
            builder.RegisterType<AppSettingService>().As<IAppSettingService>();

            // Disposing the previous container also disposes the disposable instances it created,
            // including its SingleInstance services. Between this step and Build, _container is
            // null, so if Build throws, no container remains.
            if (_container != null)
            {
                _container.Dispose();
                _container = null;
            }

            // From here on, Resolve and the auto-wiring handler use the new container and its new
            // singletons.
            _container = builder.Build();
        }

        /// <summary>
        /// Generic lookup for code outside XAML. It throws if RegisterDependencies has not run yet,
        /// and Autofac throws for any T that was never registered, for example a concrete service
        /// class registered only through its interface.
        /// </summary>
        public static T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        #endregion

        #region Property changed

        /// <summary>
        /// Runs on every change of the attached property, in either direction. Any exception along
        /// the way is caught and dropped, so a view whose model cannot be found or built keeps its
        /// existing BindingContext and no error reaches the page.
        /// </summary>
        private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                // Only an Element has a BindingContext to set here; any other BindableObject is
                // left alone.
                var view = bindable as Element;
                if (view == null)
                {
                    return;
                }

                var viewType = view.GetType();
                // Every ".Views." segment in the full type name becomes ".ViewModels.". For
                // example, Jalvoria.Core.Views.Users.LoginView becomes
                // Jalvoria.Core.ViewModels.Users.LoginView. A type whose name has no ".Views."
                // keeps its name unchanged.
                var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
                // The view model is looked up in the view's own assembly, so a view and its view
                // model must be in the same assembly.
                var viewAssemblyName = viewType.GetTypeInfo().Assembly.FullName;
                // Appending "Model" and the assembly name gives an assembly-qualified name, for
                // example "Jalvoria.Core.ViewModels.Users.LoginViewModel, " followed by the
                // assembly's full name. InvariantCulture keeps the format the same on every device
                // locale.
                var viewModelName = string.Format(CultureInfo.InvariantCulture, "{0}Model, {1}", viewName, viewAssemblyName);

                // This overload of Type.GetType returns null instead of throwing when no type
                // matches the name.
                var viewModelType = Type.GetType(viewModelName);

                // A view with no matching view model class is skipped, and its BindingContext
                // stays as it was.
                if (viewModelType == null)
                {
                    return;
                }

                // Non-generic resolve by the derived type. If the view model class exists but is
                // not registered in RegisterDependencies, Autofac throws and the catch below
                // swallows it, so every auto-wired view model must be registered there.
                var viewModel = _container.Resolve(viewModelType);

                // Setting BindingContext makes the view's bindings evaluate against the new view
                // model, and Xamarin.Forms passes it down to child elements that have no
                // BindingContext of their own.
                view.BindingContext = viewModel;
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
