namespace Jalvoria.Core.Resx {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Jalvoria.Core.Resx.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AccountPlanViewBottomDescription {
            get {
                return ResourceManager.GetString("AccountPlanViewBottomDescription", resourceCulture);
            }
        }
        
        internal static string AccountPlanViewViewStringTitle {
            get {
                return ResourceManager.GetString("AccountPlanViewViewStringTitle", resourceCulture);
            }
        }
        
        internal static string ActivityTrendViewTitle {
            get {
                return ResourceManager.GetString("ActivityTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string AddAllergyViewEditTitle {
            get {
                return ResourceManager.GetString("AddAllergyViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddAllergyViewTitle {
            get {
                return ResourceManager.GetString("AddAllergyViewTitle", resourceCulture);
            }
        }
        
        internal static string AddAppointmentViewEditTitle {
            get {
                return ResourceManager.GetString("AddAppointmentViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddAppointmentViewTitle {
            get {
                return ResourceManager.GetString("AddAppointmentViewTitle", resourceCulture);
            }
        }
        
        internal static string AddConditionViewEditTitle {
            get {
                return ResourceManager.GetString("AddConditionViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddConditionViewTitle {
            get {
                return ResourceManager.GetString("AddConditionViewTitle", resourceCulture);
            }
        }
        
        internal static string AddContributorViewTitle {
            get {
                return ResourceManager.GetString("AddContributorViewTitle", resourceCulture);
            }
        }
        
        internal static string AddCovid19SymptomViewEditTitle {
            get {
                return ResourceManager.GetString("AddCovid19SymptomViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddCovid19SymptomViewTitle {
            get {
                return ResourceManager.GetString("AddCovid19SymptomViewTitle", resourceCulture);
            }
        }
        
        internal static string AddFamilyHistoryViewEditTitle {
            get {
                return ResourceManager.GetString("AddFamilyHistoryViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddFamilyHistoryViewTitle {
            get {
                return ResourceManager.GetString("AddFamilyHistoryViewTitle", resourceCulture);
            }
        }
        
        internal static string AddFileVaultViewEditTitle {
            get {
                return ResourceManager.GetString("AddFileVaultViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddFileVaultViewTitle {
            get {
                return ResourceManager.GetString("AddFileVaultViewTitle", resourceCulture);
            }
        }
        
        internal static string AddImmunisationViewEditTitle {
            get {
                return ResourceManager.GetString("AddImmunisationViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddImmunisationViewTitle {
            get {
                return ResourceManager.GetString("AddImmunisationViewTitle", resourceCulture);
            }
        }
        
        internal static string AddJournalViewEditTitle {
            get {
                return ResourceManager.GetString("AddJournalViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddJournalViewTitle {
            get {
                return ResourceManager.GetString("AddJournalViewTitle", resourceCulture);
            }
        }
        
        internal static string AddMedicineViewEditTitle {
            get {
                return ResourceManager.GetString("AddMedicineViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddMedicineViewTitle {
            get {
                return ResourceManager.GetString("AddMedicineViewTitle", resourceCulture);
            }
        }
        
        internal static string AddObservationViewEditTitle {
            get {
                return ResourceManager.GetString("AddObservationViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddObservationViewTitle {
            get {
                return ResourceManager.GetString("AddObservationViewTitle", resourceCulture);
            }
        }
        
        internal static string AddProcedureViewEditTitle {
            get {
                return ResourceManager.GetString("AddProcedureViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddProcedureViewTitle {
            get {
                return ResourceManager.GetString("AddProcedureViewTitle", resourceCulture);
            }
        }
        
        internal static string AddSideEffectViewEditTitle {
            get {
                return ResourceManager.GetString("AddSideEffectViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddSideEffectViewTitle {
            get {
                return ResourceManager.GetString("AddSideEffectViewTitle", resourceCulture);
            }
        }
        
        internal static string AddSubAccountViewTitle {
            get {
                return ResourceManager.GetString("AddSubAccountViewTitle", resourceCulture);
            }
        }
        
        internal static string AddSymptomViewEditTitle {
            get {
                return ResourceManager.GetString("AddSymptomViewEditTitle", resourceCulture);
            }
        }
        
        internal static string AddSymptomViewTitle {
            get {
                return ResourceManager.GetString("AddSymptomViewTitle", resourceCulture);
            }
        }
        
        internal static string AlertPasswordChanged {
            get {
                return ResourceManager.GetString("AlertPasswordChanged", resourceCulture);
            }
        }
        
        internal static string AlertVerificationCodeEmailMsg {
            get {
                return ResourceManager.GetString("AlertVerificationCodeEmailMsg", resourceCulture);
            }
        }
        
        internal static string AllergiesListViewPageTitle {
            get {
                return ResourceManager.GetString("AllergiesListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string AlreadyRegisteredDescription {
            get {
                return ResourceManager.GetString("AlreadyRegisteredDescription", resourceCulture);
            }
        }
        
        internal static string AlreadyRegisteredViewPageTitle {
            get {
                return ResourceManager.GetString("AlreadyRegisteredViewPageTitle", resourceCulture);
            }
        }
        
        internal static string AppConsentViewSubTitle {
            get {
                return ResourceManager.GetString("AppConsentViewSubTitle", resourceCulture);
            }
        }
        
        internal static string AppConsentViewTitle {
            get {
                return ResourceManager.GetString("AppConsentViewTitle", resourceCulture);
            }
        }
        
        internal static string AppointmentsListViewPageTitle {
            get {
                return ResourceManager.GetString("AppointmentsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string AppReminderDescription {
            get {
                return ResourceManager.GetString("AppReminderDescription", resourceCulture);
            }
        }
        
        internal static string AppReminderTitle {
            get {
                return ResourceManager.GetString("AppReminderTitle", resourceCulture);
            }
        }
        
        internal static string AppSettingsStringAppExpiredDescription {
            get {
                return ResourceManager.GetString("AppSettingsStringAppExpiredDescription", resourceCulture);
            }
        }
        
        internal static string AppSettingsStringAppExpiredTitle {
            get {
                return ResourceManager.GetString("AppSettingsStringAppExpiredTitle", resourceCulture);
            }
        }
        
        internal static string BasicsViewTitle {
            get {
                return ResourceManager.GetString("BasicsViewTitle", resourceCulture);
            }
        }
        
        internal static string BloodPressureTrendViewTitle {
            get {
                return ResourceManager.GetString("BloodPressureTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string ButtonAcceptAll {
            get {
                return ResourceManager.GetString("ButtonAcceptAll", resourceCulture);
            }
        }
        
        internal static string ButtonAdd {
            get {
                return ResourceManager.GetString("ButtonAdd", resourceCulture);
            }
        }
        
        internal static string ButtonAddAllergy {
            get {
                return ResourceManager.GetString("ButtonAddAllergy", resourceCulture);
            }
        }
        
        internal static string ButtonAddAllergySeverity {
            get {
                return ResourceManager.GetString("ButtonAddAllergySeverity", resourceCulture);
            }
        }
        
        internal static string ButtonAddAppointment {
            get {
                return ResourceManager.GetString("ButtonAddAppointment", resourceCulture);
            }
        }
        
        internal static string ButtonAddBloodPressureTracker {
            get {
                return ResourceManager.GetString("ButtonAddBloodPressureTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAddCondition {
            get {
                return ResourceManager.GetString("ButtonAddCondition", resourceCulture);
            }
        }
        
        internal static string ButtonAddConditionRelatedTracker {
            get {
                return ResourceManager.GetString("ButtonAddConditionRelatedTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAddConditionSeverity {
            get {
                return ResourceManager.GetString("ButtonAddConditionSeverity", resourceCulture);
            }
        }
        
        internal static string ButtonAddContributor {
            get {
                return ResourceManager.GetString("ButtonAddContributor", resourceCulture);
            }
        }
        
        internal static string ButtonAddFamilyHistory {
            get {
                return ResourceManager.GetString("ButtonAddFamilyHistory", resourceCulture);
            }
        }
        
        internal static string ButtonAddFile {
            get {
                return ResourceManager.GetString("ButtonAddFile", resourceCulture);
            }
        }
        
        internal static string ButtonAddImmunisation {
            get {
                return ResourceManager.GetString("ButtonAddImmunisation", resourceCulture);
            }
        }
        
        internal static string ButtonAddJournal {
            get {
                return ResourceManager.GetString("ButtonAddJournal", resourceCulture);
            }
        }
        
        internal static string ButtonAddLabResult {
            get {
                return ResourceManager.GetString("ButtonAddLabResult", resourceCulture);
            }
        }
        
        internal static string ButtonAddLabTest {
            get {
                return ResourceManager.GetString("ButtonAddLabTest", resourceCulture);
            }
        }
        
        internal static string ButtonAddMedicine {
            get {
                return ResourceManager.GetString("ButtonAddMedicine", resourceCulture);
            }
        }
        
        internal static string ButtonAddMedicineEffectiveness {
            get {
                return ResourceManager.GetString("ButtonAddMedicineEffectiveness", resourceCulture);
            }
        }
        
        internal static string ButtonAddNutritionTracker {
            get {
                return ResourceManager.GetString("ButtonAddNutritionTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAddObservation {
            get {
                return ResourceManager.GetString("ButtonAddObservation", resourceCulture);
            }
        }
        
        internal static string ButtonAddPeriodTracker {
            get {
                return ResourceManager.GetString("ButtonAddPeriodTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAddProcedure {
            get {
                return ResourceManager.GetString("ButtonAddProcedure", resourceCulture);
            }
        }
        
        internal static string ButtonAddQOLTracker {
            get {
                return ResourceManager.GetString("ButtonAddQOLTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAddReminder {
            get {
                return ResourceManager.GetString("ButtonAddReminder", resourceCulture);
            }
        }
        
        internal static string ButtonAddSideEffect {
            get {
                return ResourceManager.GetString("ButtonAddSideEffect", resourceCulture);
            }
        }
        
        internal static string ButtonAddSleepTracker {
            get {
                return ResourceManager.GetString("ButtonAddSleepTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAddSubAccount {
            get {
                return ResourceManager.GetString("ButtonAddSubAccount", resourceCulture);
            }
        }
        
        internal static string ButtonAddSymptom {
            get {
                return ResourceManager.GetString("ButtonAddSymptom", resourceCulture);
            }
        }
        
        internal static string ButtonAddSymptomSeverity {
            get {
                return ResourceManager.GetString("ButtonAddSymptomSeverity", resourceCulture);
            }
        }
        
        internal static string ButtonAddTracker {
            get {
                return ResourceManager.GetString("ButtonAddTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAddWeightTracker {
            get {
                return ResourceManager.GetString("ButtonAddWeightTracker", resourceCulture);
            }
        }
        
        internal static string ButtonAge {
            get {
                return ResourceManager.GetString("ButtonAge", resourceCulture);
            }
        }
        
        internal static string ButtonApply {
            get {
                return ResourceManager.GetString("ButtonApply", resourceCulture);
            }
        }
        
        internal static string ButtonApplyFilter {
            get {
                return ResourceManager.GetString("ButtonApplyFilter", resourceCulture);
            }
        }
        
        internal static string ButtonAssociateCondition {
            get {
                return ResourceManager.GetString("ButtonAssociateCondition", resourceCulture);
            }
        }
        
        internal static string ButtonAuthenticate {
            get {
                return ResourceManager.GetString("ButtonAuthenticate", resourceCulture);
            }
        }
        
        internal static string ButtonBack {
            get {
                return ResourceManager.GetString("ButtonBack", resourceCulture);
            }
        }
        
        internal static string ButtonBackToLogin {
            get {
                return ResourceManager.GetString("ButtonBackToLogin", resourceCulture);
            }
        }
        
        internal static string ButtonBrowseExcerciseTrackers {
            get {
                return ResourceManager.GetString("ButtonBrowseExcerciseTrackers", resourceCulture);
            }
        }
        
        internal static string ButtonCancel {
            get {
                return ResourceManager.GetString("ButtonCancel", resourceCulture);
            }
        }
        
        internal static string ButtonCancelFreeTrial {
            get {
                return ResourceManager.GetString("ButtonCancelFreeTrial", resourceCulture);
            }
        }
        
        internal static string ButtonChange {
            get {
                return ResourceManager.GetString("ButtonChange", resourceCulture);
            }
        }
        
        internal static string ButtonClose {
            get {
                return ResourceManager.GetString("ButtonClose", resourceCulture);
            }
        }
        
        internal static string ButtonCommunitiesViewByCategory {
            get {
                return ResourceManager.GetString("ButtonCommunitiesViewByCategory", resourceCulture);
            }
        }
        
        internal static string ButtonConfirm {
            get {
                return ResourceManager.GetString("ButtonConfirm", resourceCulture);
            }
        }
        
        internal static string ButtonConnect {
            get {
                return ResourceManager.GetString("ButtonConnect", resourceCulture);
            }
        }
        
        internal static string ButtonContinue {
            get {
                return ResourceManager.GetString("ButtonContinue", resourceCulture);
            }
        }
        
        internal static string ButtonContinueWithAFreeAccount {
            get {
                return ResourceManager.GetString("ButtonContinueWithAFreeAccount", resourceCulture);
            }
        }
        
        internal static string ButtonContinueWithThePremiumTrial {
            get {
                return ResourceManager.GetString("ButtonContinueWithThePremiumTrial", resourceCulture);
            }
        }
        
        internal static string ButtonCountryOfBirth {
            get {
                return ResourceManager.GetString("ButtonCountryOfBirth", resourceCulture);
            }
        }
        
        internal static string ButtonDateRange {
            get {
                return ResourceManager.GetString("ButtonDateRange", resourceCulture);
            }
        }
        
        internal static string ButtonDelete {
            get {
                return ResourceManager.GetString("ButtonDelete", resourceCulture);
            }
        }
        
        internal static string ButtonDisconnect {
            get {
                return ResourceManager.GetString("ButtonDisconnect", resourceCulture);
            }
        }
        
        internal static string ButtonDone {
            get {
                return ResourceManager.GetString("ButtonDone", resourceCulture);
            }
        }
        
        internal static string ButtonDowngradeMyFeatures {
            get {
                return ResourceManager.GetString("ButtonDowngradeMyFeatures", resourceCulture);
            }
        }
        
        internal static string ButtonDowngradeSubAccountFeatures {
            get {
                return ResourceManager.GetString("ButtonDowngradeSubAccountFeatures", resourceCulture);
            }
        }
        
        internal static string ButtonExitCarerMode {
            get {
                return ResourceManager.GetString("ButtonExitCarerMode", resourceCulture);
            }
        }
        
        internal static string ButtonFilters {
            get {
                return ResourceManager.GetString("ButtonFilters", resourceCulture);
            }
        }
        
        internal static string ButtonFilterView {
            get {
                return ResourceManager.GetString("ButtonFilterView", resourceCulture);
            }
        }
        
        internal static string ButtonFinish {
            get {
                return ResourceManager.GetString("ButtonFinish", resourceCulture);
            }
        }
        
        internal static string ButtonForgottenPassword {
            get {
                return ResourceManager.GetString("ButtonForgottenPassword", resourceCulture);
            }
        }
        
        internal static string ButtonGoPremium {
            get {
                return ResourceManager.GetString("ButtonGoPremium", resourceCulture);
            }
        }
        
        internal static string ButtonGoPremiumWithPrice {
            get {
                return ResourceManager.GetString("ButtonGoPremiumWithPrice", resourceCulture);
            }
        }
        
        internal static string ButtonInsights {
            get {
                return ResourceManager.GetString("ButtonInsights", resourceCulture);
            }
        }
        
        internal static string ButtonLogin {
            get {
                return ResourceManager.GetString("ButtonLogin", resourceCulture);
            }
        }
        
        internal static string ButtonLogout {
            get {
                return ResourceManager.GetString("ButtonLogout", resourceCulture);
            }
        }
        
        internal static string ButtonManageAccount {
            get {
                return ResourceManager.GetString("ButtonManageAccount", resourceCulture);
            }
        }
        
        internal static string ButtonManagePrimaryAccount {
            get {
                return ResourceManager.GetString("ButtonManagePrimaryAccount", resourceCulture);
            }
        }
        
        internal static string ButtonManageSubAccount {
            get {
                return ResourceManager.GetString("ButtonManageSubAccount", resourceCulture);
            }
        }
        
        internal static string ButtonManageSubscription {
            get {
                return ResourceManager.GetString("ButtonManageSubscription", resourceCulture);
            }
        }
        
        internal static string ButtonMedicalNo {
            get {
                return ResourceManager.GetString("ButtonMedicalNo", resourceCulture);
            }
        }
        
        internal static string ButtonName {
            get {
                return ResourceManager.GetString("ButtonName", resourceCulture);
            }
        }
        
        internal static string ButtonNewMessage {
            get {
                return ResourceManager.GetString("ButtonNewMessage", resourceCulture);
            }
        }
        
        internal static string ButtonNext {
            get {
                return ResourceManager.GetString("ButtonNext", resourceCulture);
            }
        }
        
        internal static string ButtonOk {
            get {
                return ResourceManager.GetString("ButtonOk", resourceCulture);
            }
        }
        
        internal static string ButtonQuit {
            get {
                return ResourceManager.GetString("ButtonQuit", resourceCulture);
            }
        }
        
        internal static string ButtonReceived {
            get {
                return ResourceManager.GetString("ButtonReceived", resourceCulture);
            }
        }
        
        internal static string ButtonResendCode {
            get {
                return ResourceManager.GetString("ButtonResendCode", resourceCulture);
            }
        }
        
        internal static string ButtonRetry {
            get {
                return ResourceManager.GetString("ButtonRetry", resourceCulture);
            }
        }
        
        internal static string ButtonSave {
            get {
                return ResourceManager.GetString("ButtonSave", resourceCulture);
            }
        }
        
        internal static string ButtonSaveCurrentViewAs {
            get {
                return ResourceManager.GetString("ButtonSaveCurrentViewAs", resourceCulture);
            }
        }
        
        internal static string ButtonSavedFilteredViews {
            get {
                return ResourceManager.GetString("ButtonSavedFilteredViews", resourceCulture);
            }
        }
        
        internal static string ButtonSaveDraft {
            get {
                return ResourceManager.GetString("ButtonSaveDraft", resourceCulture);
            }
        }
        
        internal static string ButtonSeeActivities {
            get {
                return ResourceManager.GetString("ButtonSeeActivities", resourceCulture);
            }
        }
        
        internal static string ButtonSend {
            get {
                return ResourceManager.GetString("ButtonSend", resourceCulture);
            }
        }
        
        internal static string ButtonSent {
            get {
                return ResourceManager.GetString("ButtonSent", resourceCulture);
            }
        }
        
        internal static string ButtonShare {
            get {
                return ResourceManager.GetString("ButtonShare", resourceCulture);
            }
        }
        
        internal static string ButtonShowAll {
            get {
                return ResourceManager.GetString("ButtonShowAll", resourceCulture);
            }
        }
        
        internal static string ButtonSignUpLogin {
            get {
                return ResourceManager.GetString("ButtonSignUpLogin", resourceCulture);
            }
        }
        
        internal static string ButtonSingUp {
            get {
                return ResourceManager.GetString("ButtonSingUp", resourceCulture);
            }
        }
        
        internal static string ButtonSkip {
            get {
                return ResourceManager.GetString("ButtonSkip", resourceCulture);
            }
        }
        
        internal static string ButtonStartCreatingViews {
            get {
                return ResourceManager.GetString("ButtonStartCreatingViews", resourceCulture);
            }
        }
        
        internal static string ButtonSyncNow {
            get {
                return ResourceManager.GetString("ButtonSyncNow", resourceCulture);
            }
        }
        
        internal static string ButtonTermsAndCondition {
            get {
                return ResourceManager.GetString("ButtonTermsAndCondition", resourceCulture);
            }
        }
        
        internal static string ButtonTryAgain {
            get {
                return ResourceManager.GetString("ButtonTryAgain", resourceCulture);
            }
        }
        
        internal static string ButtonUpdate {
            get {
                return ResourceManager.GetString("ButtonUpdate", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateAllergySeverity {
            get {
                return ResourceManager.GetString("ButtonUpdateAllergySeverity", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateBloodPressureTracker {
            get {
                return ResourceManager.GetString("ButtonUpdateBloodPressureTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateCaloriesTracker {
            get {
                return ResourceManager.GetString("ButtonUpdateCaloriesTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateCondtionSeverity {
            get {
                return ResourceManager.GetString("ButtonUpdateCondtionSeverity", resourceCulture);
            }
        }
        
        internal static string ButtonUpdatedBloodPressureTracker {
            get {
                return ResourceManager.GetString("ButtonUpdatedBloodPressureTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateLabResult {
            get {
                return ResourceManager.GetString("ButtonUpdateLabResult", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateNutritionTracker {
            get {
                return ResourceManager.GetString("ButtonUpdateNutritionTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdatePeriodTracker {
            get {
                return ResourceManager.GetString("ButtonUpdatePeriodTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateQOLTracker {
            get {
                return ResourceManager.GetString("ButtonUpdateQOLTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateSideEffectSeverity {
            get {
                return ResourceManager.GetString("ButtonUpdateSideEffectSeverity", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateSleepTracker {
            get {
                return ResourceManager.GetString("ButtonUpdateSleepTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateSymptomSeverity {
            get {
                return ResourceManager.GetString("ButtonUpdateSymptomSeverity", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateTracker {
            get {
                return ResourceManager.GetString("ButtonUpdateTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateTreatmentSeverity {
            get {
                return ResourceManager.GetString("ButtonUpdateTreatmentSeverity", resourceCulture);
            }
        }
        
        internal static string ButtonUpdateWeightTracker {
            get {
                return ResourceManager.GetString("ButtonUpdateWeightTracker", resourceCulture);
            }
        }
        
        internal static string ButtonUpgrade {
            get {
                return ResourceManager.GetString("ButtonUpgrade", resourceCulture);
            }
        }
        
        internal static string ButtonVerify {
            get {
                return ResourceManager.GetString("ButtonVerify", resourceCulture);
            }
        }
        
        internal static string ButtonView {
            get {
                return ResourceManager.GetString("ButtonView", resourceCulture);
            }
        }
        
        internal static string CaloriesTrendViewTitle {
            get {
                return ResourceManager.GetString("CaloriesTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string CareModeViewTitle {
            get {
                return ResourceManager.GetString("CareModeViewTitle", resourceCulture);
            }
        }
        
        internal static string ChangeProfilePhotoViewTitle {
            get {
                return ResourceManager.GetString("ChangeProfilePhotoViewTitle", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewHeading {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewHeading", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSubHeading1 {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSubHeading1", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSubHeading1Description {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSubHeading1Description", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSubHeading2 {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSubHeading2", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSubHeading2Description {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSubHeading2Description", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSubHeading3 {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSubHeading3", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSubHeading3Description {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSubHeading3Description", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSwitchToMainAccountDescription {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSwitchToMainAccountDescription", resourceCulture);
            }
        }
        
        internal static string CircleOfCareHomeViewSwitchToMainAccountHeading {
            get {
                return ResourceManager.GetString("CircleOfCareHomeViewSwitchToMainAccountHeading", resourceCulture);
            }
        }
        
        internal static string CommunitiesByCategoryViewTitle {
            get {
                return ResourceManager.GetString("CommunitiesByCategoryViewTitle", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading1 {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading1", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading1Description {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading1Description", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading2 {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading2", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading2Description {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading2Description", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading3 {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading3", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading3Description {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading3Description", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading4 {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading4", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading4Description {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading4Description", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading5 {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading5", resourceCulture);
            }
        }
        
        internal static string CommunitiesHomeViewSubHeading5Description {
            get {
                return ResourceManager.GetString("CommunitiesHomeViewSubHeading5Description", resourceCulture);
            }
        }
        
        internal static string CommunitiesViewTitle {
            get {
                return ResourceManager.GetString("CommunitiesViewTitle", resourceCulture);
            }
        }
        
        internal static string CommunityViewTitle {
            get {
                return ResourceManager.GetString("CommunityViewTitle", resourceCulture);
            }
        }
        
        internal static string ConditionInsightsViewHelp {
            get {
                return ResourceManager.GetString("ConditionInsightsViewHelp", resourceCulture);
            }
        }
        
        internal static string ConditionInsightsViewTitle {
            get {
                return ResourceManager.GetString("ConditionInsightsViewTitle", resourceCulture);
            }
        }
        
        internal static string ConditionsListViewPageTitle {
            get {
                return ResourceManager.GetString("ConditionsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string ContributingViewContributingDescription {
            get {
                return ResourceManager.GetString("ContributingViewContributingDescription", resourceCulture);
            }
        }
        
        internal static string ContributingViewContributingEmptyMsg {
            get {
                return ResourceManager.GetString("ContributingViewContributingEmptyMsg", resourceCulture);
            }
        }
        
        internal static string ContributingViewContributingHeading {
            get {
                return ResourceManager.GetString("ContributingViewContributingHeading", resourceCulture);
            }
        }
        
        internal static string ContributingViewContributingTab {
            get {
                return ResourceManager.GetString("ContributingViewContributingTab", resourceCulture);
            }
        }
        
        internal static string ContributingViewCreateSubAccountDescription {
            get {
                return ResourceManager.GetString("ContributingViewCreateSubAccountDescription", resourceCulture);
            }
        }
        
        internal static string ContributingViewCreateSubAccountHeading {
            get {
                return ResourceManager.GetString("ContributingViewCreateSubAccountHeading", resourceCulture);
            }
        }
        
        internal static string ContributingViewSubAccountDescription {
            get {
                return ResourceManager.GetString("ContributingViewSubAccountDescription", resourceCulture);
            }
        }
        
        internal static string ContributingViewSubAccountHeading {
            get {
                return ResourceManager.GetString("ContributingViewSubAccountHeading", resourceCulture);
            }
        }
        
        internal static string ContributingViewSubAccountHelp {
            get {
                return ResourceManager.GetString("ContributingViewSubAccountHelp", resourceCulture);
            }
        }
        
        internal static string ContributingViewSubAccountTab {
            get {
                return ResourceManager.GetString("ContributingViewSubAccountTab", resourceCulture);
            }
        }
        
        internal static string ContributingViewTitle {
            get {
                return ResourceManager.GetString("ContributingViewTitle", resourceCulture);
            }
        }
        
        internal static string ContributorViewStringTitle {
            get {
                return ResourceManager.GetString("ContributorViewStringTitle", resourceCulture);
            }
        }
        
        internal static string Covid19SymptomsListViewPageTitle {
            get {
                return ResourceManager.GetString("Covid19SymptomsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string DeleteMyAccountViewTitle {
            get {
                return ResourceManager.GetString("DeleteMyAccountViewTitle", resourceCulture);
            }
        }
        
        internal static string DeleteTrackerImageViewTitle {
            get {
                return ResourceManager.GetString("DeleteTrackerImageViewTitle", resourceCulture);
            }
        }
        
        internal static string DeviceListMenuViewStringTitle {
            get {
                return ResourceManager.GetString("DeviceListMenuViewStringTitle", resourceCulture);
            }
        }
        
        internal static string DeviceViewConnectedDescription {
            get {
                return ResourceManager.GetString("DeviceViewConnectedDescription", resourceCulture);
            }
        }
        
        internal static string DeviceViewConnectedFooterDescription {
            get {
                return ResourceManager.GetString("DeviceViewConnectedFooterDescription", resourceCulture);
            }
        }
        
        internal static string DeviceViewConnectedTitle {
            get {
                return ResourceManager.GetString("DeviceViewConnectedTitle", resourceCulture);
            }
        }
        
        internal static string DeviceViewDisconnectedFooterDescription {
            get {
                return ResourceManager.GetString("DeviceViewDisconnectedFooterDescription", resourceCulture);
            }
        }
        
        internal static string DeviceViewDisconnectedTitle {
            get {
                return ResourceManager.GetString("DeviceViewDisconnectedTitle", resourceCulture);
            }
        }
        
        internal static string DeviceViewStringTitle {
            get {
                return ResourceManager.GetString("DeviceViewStringTitle", resourceCulture);
            }
        }
        
        internal static string DeviceViewSyncingDescription {
            get {
                return ResourceManager.GetString("DeviceViewSyncingDescription", resourceCulture);
            }
        }
        
        internal static string DeviceViewSyncingFooterDescription {
            get {
                return ResourceManager.GetString("DeviceViewSyncingFooterDescription", resourceCulture);
            }
        }
        
        internal static string DeviceViewSyncingTitle {
            get {
                return ResourceManager.GetString("DeviceViewSyncingTitle", resourceCulture);
            }
        }
        
        internal static string DisclaimerViewStringTitle {
            get {
                return ResourceManager.GetString("DisclaimerViewStringTitle", resourceCulture);
            }
        }
        
        internal static string EditContributorViewCharts {
            get {
                return ResourceManager.GetString("EditContributorViewCharts", resourceCulture);
            }
        }
        
        internal static string EditContributorViewCommunities {
            get {
                return ResourceManager.GetString("EditContributorViewCommunities", resourceCulture);
            }
        }
        
        internal static string EditContributorViewConditionInsights {
            get {
                return ResourceManager.GetString("EditContributorViewConditionInsights", resourceCulture);
            }
        }
        
        internal static string EditContributorViewHealthRecord {
            get {
                return ResourceManager.GetString("EditContributorViewHealthRecord", resourceCulture);
            }
        }
        
        internal static string EditContributorViewInbox {
            get {
                return ResourceManager.GetString("EditContributorViewInbox", resourceCulture);
            }
        }
        
        internal static string EditContributorViewManagePrivacy {
            get {
                return ResourceManager.GetString("EditContributorViewManagePrivacy", resourceCulture);
            }
        }
        
        internal static string EditContributorViewManageProfiles {
            get {
                return ResourceManager.GetString("EditContributorViewManageProfiles", resourceCulture);
            }
        }
        
        internal static string EditContributorViewMyHealth {
            get {
                return ResourceManager.GetString("EditContributorViewMyHealth", resourceCulture);
            }
        }
        
        internal static string EditContributorViewPermissions {
            get {
                return ResourceManager.GetString("EditContributorViewPermissions", resourceCulture);
            }
        }
        
        internal static string EditContributorViewProfile {
            get {
                return ResourceManager.GetString("EditContributorViewProfile", resourceCulture);
            }
        }
        
        internal static string EditContributorViewTitle {
            get {
                return ResourceManager.GetString("EditContributorViewTitle", resourceCulture);
            }
        }
        
        internal static string EditContributorViewTrackers {
            get {
                return ResourceManager.GetString("EditContributorViewTrackers", resourceCulture);
            }
        }
        
        internal static string EditContributorViewViewer {
            get {
                return ResourceManager.GetString("EditContributorViewViewer", resourceCulture);
            }
        }
        
        internal static string EditHealthRecordViewStringTitle {
            get {
                return ResourceManager.GetString("EditHealthRecordViewStringTitle", resourceCulture);
            }
        }
        
        internal static string EditPasswordViewTitle {
            get {
                return ResourceManager.GetString("EditPasswordViewTitle", resourceCulture);
            }
        }
        
        internal static string EditProfileViewTitle {
            get {
                return ResourceManager.GetString("EditProfileViewTitle", resourceCulture);
            }
        }
        
        internal static string EmailSettingViewTitle {
            get {
                return ResourceManager.GetString("EmailSettingViewTitle", resourceCulture);
            }
        }
        
        internal static string EntryLimitReachedMsg {
            get {
                return ResourceManager.GetString("EntryLimitReachedMsg", resourceCulture);
            }
        }
        
        internal static string ErrorAcceptAllRequiredTermsAndPolicies {
            get {
                return ResourceManager.GetString("ErrorAcceptAllRequiredTermsAndPolicies", resourceCulture);
            }
        }
        
        internal static string ErrorAcceptAllTermsAndPolicies {
            get {
                return ResourceManager.GetString("ErrorAcceptAllTermsAndPolicies", resourceCulture);
            }
        }
        
        internal static string ErrorAccountLockedOut {
            get {
                return ResourceManager.GetString("ErrorAccountLockedOut", resourceCulture);
            }
        }
        
        internal static string ErrorAge {
            get {
                return ResourceManager.GetString("ErrorAge", resourceCulture);
            }
        }
        
        internal static string ErrorAgeLimitBirthDate {
            get {
                return ResourceManager.GetString("ErrorAgeLimitBirthDate", resourceCulture);
            }
        }
        
        internal static string ErrorBirthDate {
            get {
                return ResourceManager.GetString("ErrorBirthDate", resourceCulture);
            }
        }
        
        internal static string ErrorBirthDateDay {
            get {
                return ResourceManager.GetString("ErrorBirthDateDay", resourceCulture);
            }
        }
        
        internal static string ErrorBirthDateMonth {
            get {
                return ResourceManager.GetString("ErrorBirthDateMonth", resourceCulture);
            }
        }
        
        internal static string ErrorBirthDateYear {
            get {
                return ResourceManager.GetString("ErrorBirthDateYear", resourceCulture);
            }
        }
        
        internal static string ErrorChangePasswordFailed {
            get {
                return ResourceManager.GetString("ErrorChangePasswordFailed", resourceCulture);
            }
        }
        
        internal static string ErrorConfirmPasswordRequired {
            get {
                return ResourceManager.GetString("ErrorConfirmPasswordRequired", resourceCulture);
            }
        }
        
        internal static string ErrorCountry {
            get {
                return ResourceManager.GetString("ErrorCountry", resourceCulture);
            }
        }
        
        internal static string ErrorEmail {
            get {
                return ResourceManager.GetString("ErrorEmail", resourceCulture);
            }
        }
        
        internal static string ErrorEmailAlreadyExists {
            get {
                return ResourceManager.GetString("ErrorEmailAlreadyExists", resourceCulture);
            }
        }
        
        internal static string ErrorEmailAlreadyRegistered {
            get {
                return ResourceManager.GetString("ErrorEmailAlreadyRegistered", resourceCulture);
            }
        }
        
        internal static string ErrorFutureBirthDate {
            get {
                return ResourceManager.GetString("ErrorFutureBirthDate", resourceCulture);
            }
        }
        
        internal static string ErrorGender {
            get {
                return ResourceManager.GetString("ErrorGender", resourceCulture);
            }
        }
        
        internal static string ErrorGeneric {
            get {
                return ResourceManager.GetString("ErrorGeneric", resourceCulture);
            }
        }
        
        internal static string ErrorHeightNumeric {
            get {
                return ResourceManager.GetString("ErrorHeightNumeric", resourceCulture);
            }
        }
        
        internal static string ErrorHeightRequired {
            get {
                return ResourceManager.GetString("ErrorHeightRequired", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidBirthDate {
            get {
                return ResourceManager.GetString("ErrorInvalidBirthDate", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidPasswordRecoveryCode {
            get {
                return ResourceManager.GetString("ErrorInvalidPasswordRecoveryCode", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidStudyID {
            get {
                return ResourceManager.GetString("ErrorInvalidStudyID", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidTokenNo {
            get {
                return ResourceManager.GetString("ErrorInvalidTokenNo", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidUnserNameAndPassword {
            get {
                return ResourceManager.GetString("ErrorInvalidUnserNameAndPassword", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidUserName {
            get {
                return ResourceManager.GetString("ErrorInvalidUserName", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidVerificationCode {
            get {
                return ResourceManager.GetString("ErrorInvalidVerificationCode", resourceCulture);
            }
        }
        
        internal static string ErrorParticipationEnded {
            get {
                return ResourceManager.GetString("ErrorParticipationEnded", resourceCulture);
            }
        }
        
        internal static string ErrorPassword {
            get {
                return ResourceManager.GetString("ErrorPassword", resourceCulture);
            }
        }
        
        internal static string ErrorPasswordConfirmPasswordMatch {
            get {
                return ResourceManager.GetString("ErrorPasswordConfirmPasswordMatch", resourceCulture);
            }
        }
        
        internal static string ErrorPasswordRecoveryCodeRequired {
            get {
                return ResourceManager.GetString("ErrorPasswordRecoveryCodeRequired", resourceCulture);
            }
        }
        
        internal static string ErrorPasswordRequired {
            get {
                return ResourceManager.GetString("ErrorPasswordRequired", resourceCulture);
            }
        }
        
        internal static string ErrorPermissionsRequired {
            get {
                return ResourceManager.GetString("ErrorPermissionsRequired", resourceCulture);
            }
        }
        
        internal static string ErrorPurchaseAppStoreUnavailable {
            get {
                return ResourceManager.GetString("ErrorPurchaseAppStoreUnavailable", resourceCulture);
            }
        }
        
        internal static string ErrorPurchaseBillingUnavailable {
            get {
                return ResourceManager.GetString("ErrorPurchaseBillingUnavailable", resourceCulture);
            }
        }
        
        internal static string ErrorPurchaseOther {
            get {
                return ResourceManager.GetString("ErrorPurchaseOther", resourceCulture);
            }
        }
        
        internal static string ErrorPurchasePaymentInvalid {
            get {
                return ResourceManager.GetString("ErrorPurchasePaymentInvalid", resourceCulture);
            }
        }
        
        internal static string ErrorPurchasePaymentNotAllowed {
            get {
                return ResourceManager.GetString("ErrorPurchasePaymentNotAllowed", resourceCulture);
            }
        }
        
        internal static string ErrorStudyIdRequired {
            get {
                return ResourceManager.GetString("ErrorStudyIdRequired", resourceCulture);
            }
        }
        
        internal static string ErrorStudyUsersLimitReached {
            get {
                return ResourceManager.GetString("ErrorStudyUsersLimitReached", resourceCulture);
            }
        }
        
        internal static string ErrorTokenNoRequired {
            get {
                return ResourceManager.GetString("ErrorTokenNoRequired", resourceCulture);
            }
        }
        
        internal static string ErrorUsername1 {
            get {
                return ResourceManager.GetString("ErrorUsername1", resourceCulture);
            }
        }
        
        internal static string ErrorUsername2 {
            get {
                return ResourceManager.GetString("ErrorUsername2", resourceCulture);
            }
        }
        
        internal static string ErrorUsernameAlreadyExists {
            get {
                return ResourceManager.GetString("ErrorUsernameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string ErrorUsernameAlreadyRegistered {
            get {
                return ResourceManager.GetString("ErrorUsernameAlreadyRegistered", resourceCulture);
            }
        }
        
        internal static string ErrorUserNameOrEmailRequired {
            get {
                return ResourceManager.GetString("ErrorUserNameOrEmailRequired", resourceCulture);
            }
        }
        
        internal static string ErrorUserNameRequired {
            get {
                return ResourceManager.GetString("ErrorUserNameRequired", resourceCulture);
            }
        }
        
        internal static string ErrorValidHeightRequired {
            get {
                return ResourceManager.GetString("ErrorValidHeightRequired", resourceCulture);
            }
        }
        
        internal static string ErrorValidWeightRequired {
            get {
                return ResourceManager.GetString("ErrorValidWeightRequired", resourceCulture);
            }
        }
        
        internal static string ErrorVerificationCodeRequired {
            get {
                return ResourceManager.GetString("ErrorVerificationCodeRequired", resourceCulture);
            }
        }
        
        internal static string ErrorWeightNumeric {
            get {
                return ResourceManager.GetString("ErrorWeightNumeric", resourceCulture);
            }
        }
        
        internal static string ErrorWeightRequired {
            get {
                return ResourceManager.GetString("ErrorWeightRequired", resourceCulture);
            }
        }
        
        internal static string FamilyHistoryListViewPageTitle {
            get {
                return ResourceManager.GetString("FamilyHistoryListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string FeatureCarers {
            get {
                return ResourceManager.GetString("FeatureCarers", resourceCulture);
            }
        }
        
        internal static string FeatureCarersUpgrade {
            get {
                return ResourceManager.GetString("FeatureCarersUpgrade", resourceCulture);
            }
        }
        
        internal static string FeatureCommunities {
            get {
                return ResourceManager.GetString("FeatureCommunities", resourceCulture);
            }
        }
        
        internal static string FeatureConditions {
            get {
                return ResourceManager.GetString("FeatureConditions", resourceCulture);
            }
        }
        
        internal static string FeatureConditionsAvailability {
            get {
                return ResourceManager.GetString("FeatureConditionsAvailability", resourceCulture);
            }
        }
        
        internal static string FeatureConditionsUpgrade {
            get {
                return ResourceManager.GetString("FeatureConditionsUpgrade", resourceCulture);
            }
        }
        
        internal static string FeatureDevicesUpgrade {
            get {
                return ResourceManager.GetString("FeatureDevicesUpgrade", resourceCulture);
            }
        }
        
        internal static string FeatureHealthRecordShareInvites {
            get {
                return ResourceManager.GetString("FeatureHealthRecordShareInvites", resourceCulture);
            }
        }
        
        internal static string FeatureHealthRecordShareInvitesAvailability {
            get {
                return ResourceManager.GetString("FeatureHealthRecordShareInvitesAvailability", resourceCulture);
            }
        }
        
        internal static string FeatureHealthRecordShareInvitesUpgrade {
            get {
                return ResourceManager.GetString("FeatureHealthRecordShareInvitesUpgrade", resourceCulture);
            }
        }
        
        internal static string FeatureLabTestResults {
            get {
                return ResourceManager.GetString("FeatureLabTestResults", resourceCulture);
            }
        }
        
        internal static string FeatureLabTestResultsAvailability {
            get {
                return ResourceManager.GetString("FeatureLabTestResultsAvailability", resourceCulture);
            }
        }
        
        internal static string FeatureLabTestResultsUpgrade {
            get {
                return ResourceManager.GetString("FeatureLabTestResultsUpgrade", resourceCulture);
            }
        }
        
        internal static string FeaturePersonalHealthRecord {
            get {
                return ResourceManager.GetString("FeaturePersonalHealthRecord", resourceCulture);
            }
        }
        
        internal static string FeaturesLabel {
            get {
                return ResourceManager.GetString("FeaturesLabel", resourceCulture);
            }
        }
        
        internal static string FeatureSubAccounts {
            get {
                return ResourceManager.GetString("FeatureSubAccounts", resourceCulture);
            }
        }
        
        internal static string FeatureSubAccountsAccessUpgrade {
            get {
                return ResourceManager.GetString("FeatureSubAccountsAccessUpgrade", resourceCulture);
            }
        }
        
        internal static string FeatureSubAccountsAvailability {
            get {
                return ResourceManager.GetString("FeatureSubAccountsAvailability", resourceCulture);
            }
        }
        
        internal static string FeatureSubAccountsUpgrade {
            get {
                return ResourceManager.GetString("FeatureSubAccountsUpgrade", resourceCulture);
            }
        }
        
        internal static string FeatureSyncWithDevices {
            get {
                return ResourceManager.GetString("FeatureSyncWithDevices", resourceCulture);
            }
        }
        
        internal static string FeatureSyncWithDevicesAvailability {
            get {
                return ResourceManager.GetString("FeatureSyncWithDevicesAvailability", resourceCulture);
            }
        }
        
        internal static string FeatureSyncWithDevicesAvailabilityNone {
            get {
                return ResourceManager.GetString("FeatureSyncWithDevicesAvailabilityNone", resourceCulture);
            }
        }
        
        internal static string FeatureTrackers {
            get {
                return ResourceManager.GetString("FeatureTrackers", resourceCulture);
            }
        }
        
        internal static string FeatureTrackersAvailability {
            get {
                return ResourceManager.GetString("FeatureTrackersAvailability", resourceCulture);
            }
        }
        
        internal static string FeatureTrackersUpgrade {
            get {
                return ResourceManager.GetString("FeatureTrackersUpgrade", resourceCulture);
            }
        }
        
        internal static string FileVaultListViewPageTitle {
            get {
                return ResourceManager.GetString("FileVaultListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string FriendsViewTitle {
            get {
                return ResourceManager.GetString("FriendsViewTitle", resourceCulture);
            }
        }
        
        internal static string JalvoriaIcons {
            get {
                return ResourceManager.GetString("JalvoriaIcons", resourceCulture);
            }
        }
        
        internal static string JalvoriaViewConsentSubTitle {
            get {
                return ResourceManager.GetString("JalvoriaViewConsentSubTitle", resourceCulture);
            }
        }
        
        internal static string JalvoriaViewConsentTitle {
            get {
                return ResourceManager.GetString("JalvoriaViewConsentTitle", resourceCulture);
            }
        }
        
        internal static string HealthRecordDetailViewPageTitle {
            get {
                return ResourceManager.GetString("HealthRecordDetailViewPageTitle", resourceCulture);
            }
        }
        
        internal static string HealthRecordFiltersViewSubTitle {
            get {
                return ResourceManager.GetString("HealthRecordFiltersViewSubTitle", resourceCulture);
            }
        }
        
        internal static string HealthRecordFiltersViewTitle {
            get {
                return ResourceManager.GetString("HealthRecordFiltersViewTitle", resourceCulture);
            }
        }
        
        internal static string HealthRecordSharingViewNoViewsShared {
            get {
                return ResourceManager.GetString("HealthRecordSharingViewNoViewsShared", resourceCulture);
            }
        }
        
        internal static string HealthRecordSharingViewSharedWithMe {
            get {
                return ResourceManager.GetString("HealthRecordSharingViewSharedWithMe", resourceCulture);
            }
        }
        
        internal static string HealthRecordSharingViewSharedWithMeDescription {
            get {
                return ResourceManager.GetString("HealthRecordSharingViewSharedWithMeDescription", resourceCulture);
            }
        }
        
        internal static string HealthRecordSharingViewSharedWithOthers {
            get {
                return ResourceManager.GetString("HealthRecordSharingViewSharedWithOthers", resourceCulture);
            }
        }
        
        internal static string HealthRecordSharingViewSharedWithOthersDescription {
            get {
                return ResourceManager.GetString("HealthRecordSharingViewSharedWithOthersDescription", resourceCulture);
            }
        }
        
        internal static string HealthRecordSharingViewSharedWithOthersTitle {
            get {
                return ResourceManager.GetString("HealthRecordSharingViewSharedWithOthersTitle", resourceCulture);
            }
        }
        
        internal static string HealthRecordSharingViewTitle {
            get {
                return ResourceManager.GetString("HealthRecordSharingViewTitle", resourceCulture);
            }
        }
        
        internal static string HealthRecordViewHelp {
            get {
                return ResourceManager.GetString("HealthRecordViewHelp", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewHeading {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewHeading", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewSubHeading1 {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewSubHeading1", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewSubHeading1Description {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewSubHeading1Description", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewSubHeading2 {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewSubHeading2", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewSubHeading2Description {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewSubHeading2Description", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewSubHeading3 {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewSubHeading3", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewSubHeading3Description {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewSubHeading3Description", resourceCulture);
            }
        }
        
        internal static string HeathRecordHomeViewTitle {
            get {
                return ResourceManager.GetString("HeathRecordHomeViewTitle", resourceCulture);
            }
        }
        
        internal static string HelpViewTitle {
            get {
                return ResourceManager.GetString("HelpViewTitle", resourceCulture);
            }
        }
        
        internal static string ImmunisationsListViewPageTitle {
            get {
                return ResourceManager.GetString("ImmunisationsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string InboxViewNewTitle {
            get {
                return ResourceManager.GetString("InboxViewNewTitle", resourceCulture);
            }
        }
        
        internal static string InboxViewSentTitle {
            get {
                return ResourceManager.GetString("InboxViewSentTitle", resourceCulture);
            }
        }
        
        internal static string InboxViewTitle {
            get {
                return ResourceManager.GetString("InboxViewTitle", resourceCulture);
            }
        }
        
        internal static string InsightsHomeViewConditionInsights {
            get {
                return ResourceManager.GetString("InsightsHomeViewConditionInsights", resourceCulture);
            }
        }
        
        internal static string InsightsHomeViewConditionInsightsDes {
            get {
                return ResourceManager.GetString("InsightsHomeViewConditionInsightsDes", resourceCulture);
            }
        }
        
        internal static string InsightsHomeViewConditionInsightsDescription {
            get {
                return ResourceManager.GetString("InsightsHomeViewConditionInsightsDescription", resourceCulture);
            }
        }
        
        internal static string InsightsHomeViewHeading {
            get {
                return ResourceManager.GetString("InsightsHomeViewHeading", resourceCulture);
            }
        }
        
        internal static string InsightsHomeViewMyHealthInsights {
            get {
                return ResourceManager.GetString("InsightsHomeViewMyHealthInsights", resourceCulture);
            }
        }
        
        internal static string InsightsHomeViewMyHealthInsightsDes {
            get {
                return ResourceManager.GetString("InsightsHomeViewMyHealthInsightsDes", resourceCulture);
            }
        }
        
        internal static string InsightsHomeViewTitle {
            get {
                return ResourceManager.GetString("InsightsHomeViewTitle", resourceCulture);
            }
        }
        
        internal static string InsightsMenuViewStringEmptyScreenDescription {
            get {
                return ResourceManager.GetString("InsightsMenuViewStringEmptyScreenDescription", resourceCulture);
            }
        }
        
        internal static string InsightsMenuViewStringStringEmptyScreenTitle {
            get {
                return ResourceManager.GetString("InsightsMenuViewStringStringEmptyScreenTitle", resourceCulture);
            }
        }
        
        internal static string InsightsMenuViewStringTitle {
            get {
                return ResourceManager.GetString("InsightsMenuViewStringTitle", resourceCulture);
            }
        }
        
        internal static string JournalsListViewPageTitle {
            get {
                return ResourceManager.GetString("JournalsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string LabelAcceptAll {
            get {
                return ResourceManager.GetString("LabelAcceptAll", resourceCulture);
            }
        }
        
        internal static string LabelAge {
            get {
                return ResourceManager.GetString("LabelAge", resourceCulture);
            }
        }
        
        internal static string LabelAgeLimitMsg {
            get {
                return ResourceManager.GetString("LabelAgeLimitMsg", resourceCulture);
            }
        }
        
        internal static string LabelApril {
            get {
                return ResourceManager.GetString("LabelApril", resourceCulture);
            }
        }
        
        internal static string LabelAugust {
            get {
                return ResourceManager.GetString("LabelAugust", resourceCulture);
            }
        }
        
        internal static string LabelBest {
            get {
                return ResourceManager.GetString("LabelBest", resourceCulture);
            }
        }
        
        internal static string LabelBirthDate {
            get {
                return ResourceManager.GetString("LabelBirthDate", resourceCulture);
            }
        }
        
        internal static string LabelCameraPermissionsError {
            get {
                return ResourceManager.GetString("LabelCameraPermissionsError", resourceCulture);
            }
        }
        
        internal static string LabelChangePhoto {
            get {
                return ResourceManager.GetString("LabelChangePhoto", resourceCulture);
            }
        }
        
        internal static string LabelChangePhotoDescription {
            get {
                return ResourceManager.GetString("LabelChangePhotoDescription", resourceCulture);
            }
        }
        
        internal static string LabelCM {
            get {
                return ResourceManager.GetString("LabelCM", resourceCulture);
            }
        }
        
        internal static string LabelConfirmation {
            get {
                return ResourceManager.GetString("LabelConfirmation", resourceCulture);
            }
        }
        
        internal static string LabelConfirmPassword {
            get {
                return ResourceManager.GetString("LabelConfirmPassword", resourceCulture);
            }
        }
        
        internal static string LabelDateOfBirth {
            get {
                return ResourceManager.GetString("LabelDateOfBirth", resourceCulture);
            }
        }
        
        internal static string LabelDay {
            get {
                return ResourceManager.GetString("LabelDay", resourceCulture);
            }
        }
        
        internal static string LabelDecember {
            get {
                return ResourceManager.GetString("LabelDecember", resourceCulture);
            }
        }
        
        internal static string LabelDisplayName {
            get {
                return ResourceManager.GetString("LabelDisplayName", resourceCulture);
            }
        }
        
        internal static string LabelEmail {
            get {
                return ResourceManager.GetString("LabelEmail", resourceCulture);
            }
        }
        
        internal static string LabelError {
            get {
                return ResourceManager.GetString("LabelError", resourceCulture);
            }
        }
        
        internal static string LabelExtremely {
            get {
                return ResourceManager.GetString("LabelExtremely", resourceCulture);
            }
        }
        
        internal static string LabelExtremelyActive {
            get {
                return ResourceManager.GetString("LabelExtremelyActive", resourceCulture);
            }
        }
        
        internal static string LabelExtremelyActiveDescription {
            get {
                return ResourceManager.GetString("LabelExtremelyActiveDescription", resourceCulture);
            }
        }
        
        internal static string LabelFebruary {
            get {
                return ResourceManager.GetString("LabelFebruary", resourceCulture);
            }
        }
        
        internal static string LabelFeet {
            get {
                return ResourceManager.GetString("LabelFeet", resourceCulture);
            }
        }
        
        internal static string LabelFemaleGender {
            get {
                return ResourceManager.GetString("LabelFemaleGender", resourceCulture);
            }
        }
        
        internal static string LabelFemaleToMale {
            get {
                return ResourceManager.GetString("LabelFemaleToMale", resourceCulture);
            }
        }
        
        internal static string LabelFT {
            get {
                return ResourceManager.GetString("LabelFT", resourceCulture);
            }
        }
        
        internal static string LabelGainWeight {
            get {
                return ResourceManager.GetString("LabelGainWeight", resourceCulture);
            }
        }
        
        internal static string LabelGender {
            get {
                return ResourceManager.GetString("LabelGender", resourceCulture);
            }
        }
        
        internal static string LabelHappyWithWeight {
            get {
                return ResourceManager.GetString("LabelHappyWithWeight", resourceCulture);
            }
        }
        
        internal static string LabelHeight {
            get {
                return ResourceManager.GetString("LabelHeight", resourceCulture);
            }
        }
        
        internal static string LabelHowDoYouFeel {
            get {
                return ResourceManager.GetString("LabelHowDoYouFeel", resourceCulture);
            }
        }
        
        internal static string LabelIagree {
            get {
                return ResourceManager.GetString("LabelIagree", resourceCulture);
            }
        }
        
        internal static string LabelImOkWithThat {
            get {
                return ResourceManager.GetString("LabelImOkWithThat", resourceCulture);
            }
        }
        
        internal static string LabelImperialUnits {
            get {
                return ResourceManager.GetString("LabelImperialUnits", resourceCulture);
            }
        }
        
        internal static string LabelIN {
            get {
                return ResourceManager.GetString("LabelIN", resourceCulture);
            }
        }
        
        internal static string LabelInches {
            get {
                return ResourceManager.GetString("LabelInches", resourceCulture);
            }
        }
        
        internal static string LabelJanuary {
            get {
                return ResourceManager.GetString("LabelJanuary", resourceCulture);
            }
        }
        
        internal static string LabelJuly {
            get {
                return ResourceManager.GetString("LabelJuly", resourceCulture);
            }
        }
        
        internal static string LabelJune {
            get {
                return ResourceManager.GetString("LabelJune", resourceCulture);
            }
        }
        
        internal static string LabelKG {
            get {
                return ResourceManager.GetString("LabelKG", resourceCulture);
            }
        }
        
        internal static string LabelLB {
            get {
                return ResourceManager.GetString("LabelLB", resourceCulture);
            }
        }
        
        internal static string LabelLBS {
            get {
                return ResourceManager.GetString("LabelLBS", resourceCulture);
            }
        }
        
        internal static string LabelLightlyActive {
            get {
                return ResourceManager.GetString("LabelLightlyActive", resourceCulture);
            }
        }
        
        internal static string LabelLightlyActiveDescription {
            get {
                return ResourceManager.GetString("LabelLightlyActiveDescription", resourceCulture);
            }
        }
        
        internal static string LabelLoseWeight {
            get {
                return ResourceManager.GetString("LabelLoseWeight", resourceCulture);
            }
        }
        
        internal static string LabelMaleGender {
            get {
                return ResourceManager.GetString("LabelMaleGender", resourceCulture);
            }
        }
        
        internal static string LabelMaleToFemale {
            get {
                return ResourceManager.GetString("LabelMaleToFemale", resourceCulture);
            }
        }
        
        internal static string LabelMarch {
            get {
                return ResourceManager.GetString("LabelMarch", resourceCulture);
            }
        }
        
        internal static string LabelMay {
            get {
                return ResourceManager.GetString("LabelMay", resourceCulture);
            }
        }
        
        internal static string LabelModeratelyActive {
            get {
                return ResourceManager.GetString("LabelModeratelyActive", resourceCulture);
            }
        }
        
        internal static string LabelModeratelyActiveDescription {
            get {
                return ResourceManager.GetString("LabelModeratelyActiveDescription", resourceCulture);
            }
        }
        
        internal static string LabelMonth {
            get {
                return ResourceManager.GetString("LabelMonth", resourceCulture);
            }
        }
        
        internal static string LabelMyActivities {
            get {
                return ResourceManager.GetString("LabelMyActivities", resourceCulture);
            }
        }
        
        internal static string LabelMyFeed {
            get {
                return ResourceManager.GetString("LabelMyFeed", resourceCulture);
            }
        }
        
        internal static string LabelNoCamera {
            get {
                return ResourceManager.GetString("LabelNoCamera", resourceCulture);
            }
        }
        
        internal static string LabelNovember {
            get {
                return ResourceManager.GetString("LabelNovember", resourceCulture);
            }
        }
        
        internal static string LabelOctobor {
            get {
                return ResourceManager.GetString("LabelOctobor", resourceCulture);
            }
        }
        
        internal static string LabelOk {
            get {
                return ResourceManager.GetString("LabelOk", resourceCulture);
            }
        }
        
        internal static string LabelOops {
            get {
                return ResourceManager.GetString("LabelOops", resourceCulture);
            }
        }
        
        internal static string LabelPassword {
            get {
                return ResourceManager.GetString("LabelPassword", resourceCulture);
            }
        }
        
        internal static string LabelPasswordRecoveryCode {
            get {
                return ResourceManager.GetString("LabelPasswordRecoveryCode", resourceCulture);
            }
        }
        
        internal static string LabelPasswordWithLimit {
            get {
                return ResourceManager.GetString("LabelPasswordWithLimit", resourceCulture);
            }
        }
        
        internal static string LabelPersonalInfo {
            get {
                return ResourceManager.GetString("LabelPersonalInfo", resourceCulture);
            }
        }
        
        internal static string LabelPhotosNotSupported {
            get {
                return ResourceManager.GetString("LabelPhotosNotSupported", resourceCulture);
            }
        }
        
        internal static string LabelPhotosPermissionsError {
            get {
                return ResourceManager.GetString("LabelPhotosPermissionsError", resourceCulture);
            }
        }
        
        internal static string LabelPounds {
            get {
                return ResourceManager.GetString("LabelPounds", resourceCulture);
            }
        }
        
        internal static string LabelPrivacyPolicy {
            get {
                return ResourceManager.GetString("LabelPrivacyPolicy", resourceCulture);
            }
        }
        
        internal static string LabelReminderSettingPauseDescription {
            get {
                return ResourceManager.GetString("LabelReminderSettingPauseDescription", resourceCulture);
            }
        }
        
        internal static string LabelReminderSettingSpecifyTime {
            get {
                return ResourceManager.GetString("LabelReminderSettingSpecifyTime", resourceCulture);
            }
        }
        
        internal static string LabelReminderSettingTodayOnlyDescription {
            get {
                return ResourceManager.GetString("LabelReminderSettingTodayOnlyDescription", resourceCulture);
            }
        }
        
        internal static string LabelRepeatUntil {
            get {
                return ResourceManager.GetString("LabelRepeatUntil", resourceCulture);
            }
        }
        
        internal static string LabelSedentary {
            get {
                return ResourceManager.GetString("LabelSedentary", resourceCulture);
            }
        }
        
        internal static string LabelSedentaryDescription {
            get {
                return ResourceManager.GetString("LabelSedentaryDescription", resourceCulture);
            }
        }
        
        internal static string LabelSelectCountry {
            get {
                return ResourceManager.GetString("LabelSelectCountry", resourceCulture);
            }
        }
        
        internal static string LabelSeptember {
            get {
                return ResourceManager.GetString("LabelSeptember", resourceCulture);
            }
        }
        
        internal static string LabelSettings {
            get {
                return ResourceManager.GetString("LabelSettings", resourceCulture);
            }
        }
        
        internal static string LabelST {
            get {
                return ResourceManager.GetString("LabelST", resourceCulture);
            }
        }
        
        internal static string LabelStartFrom {
            get {
                return ResourceManager.GetString("LabelStartFrom", resourceCulture);
            }
        }
        
        internal static string LabelStones {
            get {
                return ResourceManager.GetString("LabelStones", resourceCulture);
            }
        }
        
        internal static string LabelSuccessfullyAdded {
            get {
                return ResourceManager.GetString("LabelSuccessfullyAdded", resourceCulture);
            }
        }
        
        internal static string LabelSuccessfullyRemoved {
            get {
                return ResourceManager.GetString("LabelSuccessfullyRemoved", resourceCulture);
            }
        }
        
        internal static string LabelSuccessfullyUpdated {
            get {
                return ResourceManager.GetString("LabelSuccessfullyUpdated", resourceCulture);
            }
        }
        
        internal static string LabelSuccessMsg {
            get {
                return ResourceManager.GetString("LabelSuccessMsg", resourceCulture);
            }
        }
        
        internal static string LabelTermsOfUse {
            get {
                return ResourceManager.GetString("LabelTermsOfUse", resourceCulture);
            }
        }
        
        internal static string LabelTnCPrivacyPolicies {
            get {
                return ResourceManager.GetString("LabelTnCPrivacyPolicies", resourceCulture);
            }
        }
        
        internal static string LabelTodayOnly {
            get {
                return ResourceManager.GetString("LabelTodayOnly", resourceCulture);
            }
        }
        
        internal static string LabelToken {
            get {
                return ResourceManager.GetString("LabelToken", resourceCulture);
            }
        }
        
        internal static string LabelUserName {
            get {
                return ResourceManager.GetString("LabelUserName", resourceCulture);
            }
        }
        
        internal static string LabelUsernameOrEmail {
            get {
                return ResourceManager.GetString("LabelUsernameOrEmail", resourceCulture);
            }
        }
        
        internal static string LabelVerificationCode {
            get {
                return ResourceManager.GetString("LabelVerificationCode", resourceCulture);
            }
        }
        
        internal static string LabelVeryActive {
            get {
                return ResourceManager.GetString("LabelVeryActive", resourceCulture);
            }
        }
        
        internal static string LabelVeryActiveDescription {
            get {
                return ResourceManager.GetString("LabelVeryActiveDescription", resourceCulture);
            }
        }
        
        internal static string LabelWeight {
            get {
                return ResourceManager.GetString("LabelWeight", resourceCulture);
            }
        }
        
        internal static string LabelWorst {
            get {
                return ResourceManager.GetString("LabelWorst", resourceCulture);
            }
        }
        
        internal static string LabelYear {
            get {
                return ResourceManager.GetString("LabelYear", resourceCulture);
            }
        }
        
        internal static string LabTestChartViewTitle {
            get {
                return ResourceManager.GetString("LabTestChartViewTitle", resourceCulture);
            }
        }
        
        internal static string LabTestEntryViewMoreDescription {
            get {
                return ResourceManager.GetString("LabTestEntryViewMoreDescription", resourceCulture);
            }
        }
        
        internal static string LabTestHistoryViewTitle {
            get {
                return ResourceManager.GetString("LabTestHistoryViewTitle", resourceCulture);
            }
        }
        
        internal static string LabTestListMenuViewStringTitle {
            get {
                return ResourceManager.GetString("LabTestListMenuViewStringTitle", resourceCulture);
            }
        }
        
        internal static string LabTestMenuViewSearchBarPlaceholder {
            get {
                return ResourceManager.GetString("LabTestMenuViewSearchBarPlaceholder", resourceCulture);
            }
        }
        
        internal static string LabTestMenuViewStringTitle {
            get {
                return ResourceManager.GetString("LabTestMenuViewStringTitle", resourceCulture);
            }
        }
        
        internal static string LabTestReminderViewTitle {
            get {
                return ResourceManager.GetString("LabTestReminderViewTitle", resourceCulture);
            }
        }
        
        internal static string LabTestViewStringTitle {
            get {
                return ResourceManager.GetString("LabTestViewStringTitle", resourceCulture);
            }
        }
        
        internal static string LoginViewLoginOrRegister {
            get {
                return ResourceManager.GetString("LoginViewLoginOrRegister", resourceCulture);
            }
        }
        
        internal static string LoginViewNewUser {
            get {
                return ResourceManager.GetString("LoginViewNewUser", resourceCulture);
            }
        }
        
        internal static string LoginViewPageTitle {
            get {
                return ResourceManager.GetString("LoginViewPageTitle", resourceCulture);
            }
        }
        
        internal static string ManageContributorHelp {
            get {
                return ResourceManager.GetString("ManageContributorHelp", resourceCulture);
            }
        }
        
        internal static string MedicinesListViewPageTitle {
            get {
                return ResourceManager.GetString("MedicinesListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string MyChartViewPageTitle {
            get {
                return ResourceManager.GetString("MyChartViewPageTitle", resourceCulture);
            }
        }
        
        internal static string MyContributorViewCreateNewDescription {
            get {
                return ResourceManager.GetString("MyContributorViewCreateNewDescription", resourceCulture);
            }
        }
        
        internal static string MyContributorViewCreateNewHeading {
            get {
                return ResourceManager.GetString("MyContributorViewCreateNewHeading", resourceCulture);
            }
        }
        
        internal static string MyContributorViewDescription {
            get {
                return ResourceManager.GetString("MyContributorViewDescription", resourceCulture);
            }
        }
        
        internal static string MyContributorViewHeading {
            get {
                return ResourceManager.GetString("MyContributorViewHeading", resourceCulture);
            }
        }
        
        internal static string MyContributorViewTitle {
            get {
                return ResourceManager.GetString("MyContributorViewTitle", resourceCulture);
            }
        }
        
        internal static string MyCycleTrendViewTitle {
            get {
                return ResourceManager.GetString("MyCycleTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string MyDataViewTitle {
            get {
                return ResourceManager.GetString("MyDataViewTitle", resourceCulture);
            }
        }
        
        internal static string MyHealthMenuStringTitle {
            get {
                return ResourceManager.GetString("MyHealthMenuStringTitle", resourceCulture);
            }
        }
        
        internal static string MyHealthTimelineViewHelp {
            get {
                return ResourceManager.GetString("MyHealthTimelineViewHelp", resourceCulture);
            }
        }
        
        internal static string MyHealthTimelineViewTitle {
            get {
                return ResourceManager.GetString("MyHealthTimelineViewTitle", resourceCulture);
            }
        }
        
        internal static string MyProfileViewTitle {
            get {
                return ResourceManager.GetString("MyProfileViewTitle", resourceCulture);
            }
        }
        
        internal static string MyRemindersViewTitle {
            get {
                return ResourceManager.GetString("MyRemindersViewTitle", resourceCulture);
            }
        }
        
        internal static string NavigationMainMenu {
            get {
                return ResourceManager.GetString("NavigationMainMenu", resourceCulture);
            }
        }
        
        internal static string NavigationShareHealthRecord {
            get {
                return ResourceManager.GetString("NavigationShareHealthRecord", resourceCulture);
            }
        }
        
        internal static string NavigationStringAbout {
            get {
                return ResourceManager.GetString("NavigationStringAbout", resourceCulture);
            }
        }
        
        internal static string NavigationStringAccounts {
            get {
                return ResourceManager.GetString("NavigationStringAccounts", resourceCulture);
            }
        }
        
        internal static string NavigationStringActivity {
            get {
                return ResourceManager.GetString("NavigationStringActivity", resourceCulture);
            }
        }
        
        internal static string NavigationStringAddSubAccounts {
            get {
                return ResourceManager.GetString("NavigationStringAddSubAccounts", resourceCulture);
            }
        }
        
        internal static string NavigationStringAllergies {
            get {
                return ResourceManager.GetString("NavigationStringAllergies", resourceCulture);
            }
        }
        
        internal static string NavigationStringAppointments {
            get {
                return ResourceManager.GetString("NavigationStringAppointments", resourceCulture);
            }
        }
        
        internal static string NavigationStringAppsAndDevices {
            get {
                return ResourceManager.GetString("NavigationStringAppsAndDevices", resourceCulture);
            }
        }
        
        internal static string NavigationStringBasicProfile {
            get {
                return ResourceManager.GetString("NavigationStringBasicProfile", resourceCulture);
            }
        }
        
        internal static string NavigationStringBasics {
            get {
                return ResourceManager.GetString("NavigationStringBasics", resourceCulture);
            }
        }
        
        internal static string NavigationStringBloodPressure {
            get {
                return ResourceManager.GetString("NavigationStringBloodPressure", resourceCulture);
            }
        }
        
        internal static string NavigationStringBuildHealthRecord {
            get {
                return ResourceManager.GetString("NavigationStringBuildHealthRecord", resourceCulture);
            }
        }
        
        internal static string NavigationStringCalories {
            get {
                return ResourceManager.GetString("NavigationStringCalories", resourceCulture);
            }
        }
        
        internal static string NavigationStringCareCircle {
            get {
                return ResourceManager.GetString("NavigationStringCareCircle", resourceCulture);
            }
        }
        
        internal static string NavigationStringCharts {
            get {
                return ResourceManager.GetString("NavigationStringCharts", resourceCulture);
            }
        }
        
        internal static string NavigationStringCommunities {
            get {
                return ResourceManager.GetString("NavigationStringCommunities", resourceCulture);
            }
        }
        
        internal static string NavigationStringConditionInsights {
            get {
                return ResourceManager.GetString("NavigationStringConditionInsights", resourceCulture);
            }
        }
        
        internal static string NavigationStringConditions {
            get {
                return ResourceManager.GetString("NavigationStringConditions", resourceCulture);
            }
        }
        
        internal static string NavigationStringContributors {
            get {
                return ResourceManager.GetString("NavigationStringContributors", resourceCulture);
            }
        }
        
        internal static string NavigationStringCountryAndLanguage {
            get {
                return ResourceManager.GetString("NavigationStringCountryAndLanguage", resourceCulture);
            }
        }
        
        internal static string NavigationStringDashboard {
            get {
                return ResourceManager.GetString("NavigationStringDashboard", resourceCulture);
            }
        }
        
        internal static string NavigationStringDisclaimer {
            get {
                return ResourceManager.GetString("NavigationStringDisclaimer", resourceCulture);
            }
        }
        
        internal static string NavigationStringEditHealthRecord {
            get {
                return ResourceManager.GetString("NavigationStringEditHealthRecord", resourceCulture);
            }
        }
        
        internal static string NavigationStringEditProfile {
            get {
                return ResourceManager.GetString("NavigationStringEditProfile", resourceCulture);
            }
        }
        
        internal static string NavigationStringEmailSettings {
            get {
                return ResourceManager.GetString("NavigationStringEmailSettings", resourceCulture);
            }
        }
        
        internal static string NavigationStringFamilyHistory {
            get {
                return ResourceManager.GetString("NavigationStringFamilyHistory", resourceCulture);
            }
        }
        
        internal static string NavigationStringFeaturedCommunities {
            get {
                return ResourceManager.GetString("NavigationStringFeaturedCommunities", resourceCulture);
            }
        }
        
        internal static string NavigationStringFileVault {
            get {
                return ResourceManager.GetString("NavigationStringFileVault", resourceCulture);
            }
        }
        
        internal static string NavigationStringFriends {
            get {
                return ResourceManager.GetString("NavigationStringFriends", resourceCulture);
            }
        }
        
        internal static string NavigationStringHealthRecord {
            get {
                return ResourceManager.GetString("NavigationStringHealthRecord", resourceCulture);
            }
        }
        
        internal static string NavigationStringHelp {
            get {
                return ResourceManager.GetString("NavigationStringHelp", resourceCulture);
            }
        }
        
        internal static string NavigationStringHome {
            get {
                return ResourceManager.GetString("NavigationStringHome", resourceCulture);
            }
        }
        
        internal static string NavigationStringImmunisation {
            get {
                return ResourceManager.GetString("NavigationStringImmunisation", resourceCulture);
            }
        }
        
        internal static string NavigationStringImportant {
            get {
                return ResourceManager.GetString("NavigationStringImportant", resourceCulture);
            }
        }
        
        internal static string NavigationStringInbox {
            get {
                return ResourceManager.GetString("NavigationStringInbox", resourceCulture);
            }
        }
        
        internal static string NavigationStringInsights {
            get {
                return ResourceManager.GetString("NavigationStringInsights", resourceCulture);
            }
        }
        
        internal static string NavigationStringJournal {
            get {
                return ResourceManager.GetString("NavigationStringJournal", resourceCulture);
            }
        }
        
        internal static string NavigationStringLabResults {
            get {
                return ResourceManager.GetString("NavigationStringLabResults", resourceCulture);
            }
        }
        
        internal static string NavigationStringLogout {
            get {
                return ResourceManager.GetString("NavigationStringLogout", resourceCulture);
            }
        }
        
        internal static string NavigationStringManagePrivacy {
            get {
                return ResourceManager.GetString("NavigationStringManagePrivacy", resourceCulture);
            }
        }
        
        internal static string NavigationStringMedicines {
            get {
                return ResourceManager.GetString("NavigationStringMedicines", resourceCulture);
            }
        }
        
        internal static string NavigationStringMore {
            get {
                return ResourceManager.GetString("NavigationStringMore", resourceCulture);
            }
        }
        
        internal static string NavigationStringMyCommunities {
            get {
                return ResourceManager.GetString("NavigationStringMyCommunities", resourceCulture);
            }
        }
        
        internal static string NavigationStringMyCycle {
            get {
                return ResourceManager.GetString("NavigationStringMyCycle", resourceCulture);
            }
        }
        
        internal static string NavigationStringMyData {
            get {
                return ResourceManager.GetString("NavigationStringMyData", resourceCulture);
            }
        }
        
        internal static string NavigationStringMyHealth {
            get {
                return ResourceManager.GetString("NavigationStringMyHealth", resourceCulture);
            }
        }
        
        internal static string NavigationStringMyProfile {
            get {
                return ResourceManager.GetString("NavigationStringMyProfile", resourceCulture);
            }
        }
        
        internal static string NavigationStringMyReminders {
            get {
                return ResourceManager.GetString("NavigationStringMyReminders", resourceCulture);
            }
        }
        
        internal static string NavigationStringNews {
            get {
                return ResourceManager.GetString("NavigationStringNews", resourceCulture);
            }
        }
        
        internal static string NavigationStringNutrition {
            get {
                return ResourceManager.GetString("NavigationStringNutrition", resourceCulture);
            }
        }
        
        internal static string NavigationStringObservations {
            get {
                return ResourceManager.GetString("NavigationStringObservations", resourceCulture);
            }
        }
        
        internal static string NavigationStringPassword {
            get {
                return ResourceManager.GetString("NavigationStringPassword", resourceCulture);
            }
        }
        
        internal static string NavigationStringPeople {
            get {
                return ResourceManager.GetString("NavigationStringPeople", resourceCulture);
            }
        }
        
        internal static string NavigationStringPeriod {
            get {
                return ResourceManager.GetString("NavigationStringPeriod", resourceCulture);
            }
        }
        
        internal static string NavigationStringPrivacyPolicy {
            get {
                return ResourceManager.GetString("NavigationStringPrivacyPolicy", resourceCulture);
            }
        }
        
        internal static string NavigationStringPrivacySettings {
            get {
                return ResourceManager.GetString("NavigationStringPrivacySettings", resourceCulture);
            }
        }
        
        internal static string NavigationStringProcedures {
            get {
                return ResourceManager.GetString("NavigationStringProcedures", resourceCulture);
            }
        }
        
        internal static string NavigationStringProfile {
            get {
                return ResourceManager.GetString("NavigationStringProfile", resourceCulture);
            }
        }
        
        internal static string NavigationStringQualityOfLife {
            get {
                return ResourceManager.GetString("NavigationStringQualityOfLife", resourceCulture);
            }
        }
        
        internal static string NavigationStringResetReminders {
            get {
                return ResourceManager.GetString("NavigationStringResetReminders", resourceCulture);
            }
        }
        
        internal static string NavigationStringSettings {
            get {
                return ResourceManager.GetString("NavigationStringSettings", resourceCulture);
            }
        }
        
        internal static string NavigationStringSharedWithMe {
            get {
                return ResourceManager.GetString("NavigationStringSharedWithMe", resourceCulture);
            }
        }
        
        internal static string NavigationStringSideEffects {
            get {
                return ResourceManager.GetString("NavigationStringSideEffects", resourceCulture);
            }
        }
        
        internal static string NavigationStringSleep {
            get {
                return ResourceManager.GetString("NavigationStringSleep", resourceCulture);
            }
        }
        
        internal static string NavigationStringSocial {
            get {
                return ResourceManager.GetString("NavigationStringSocial", resourceCulture);
            }
        }
        
        internal static string NavigationStringSubscriptionPlan {
            get {
                return ResourceManager.GetString("NavigationStringSubscriptionPlan", resourceCulture);
            }
        }
        
        internal static string NavigationStringSwitchProfile {
            get {
                return ResourceManager.GetString("NavigationStringSwitchProfile", resourceCulture);
            }
        }
        
        internal static string NavigationStringSymptoms {
            get {
                return ResourceManager.GetString("NavigationStringSymptoms", resourceCulture);
            }
        }
        
        internal static string NavigationStringTermsOfUse {
            get {
                return ResourceManager.GetString("NavigationStringTermsOfUse", resourceCulture);
            }
        }
        
        internal static string NavigationStringTimeline {
            get {
                return ResourceManager.GetString("NavigationStringTimeline", resourceCulture);
            }
        }
        
        internal static string NavigationStringTrackers {
            get {
                return ResourceManager.GetString("NavigationStringTrackers", resourceCulture);
            }
        }
        
        internal static string NavigationStringTrackYourHealth {
            get {
                return ResourceManager.GetString("NavigationStringTrackYourHealth", resourceCulture);
            }
        }
        
        internal static string NavigationStringTrends {
            get {
                return ResourceManager.GetString("NavigationStringTrends", resourceCulture);
            }
        }
        
        internal static string NavigationStringViewHealthRecord {
            get {
                return ResourceManager.GetString("NavigationStringViewHealthRecord", resourceCulture);
            }
        }
        
        internal static string NavigationStringWeight {
            get {
                return ResourceManager.GetString("NavigationStringWeight", resourceCulture);
            }
        }
        
        internal static string NavigationStringYourAccount {
            get {
                return ResourceManager.GetString("NavigationStringYourAccount", resourceCulture);
            }
        }
        
        internal static string NavigationTabMore {
            get {
                return ResourceManager.GetString("NavigationTabMore", resourceCulture);
            }
        }
        
        internal static string NewsViewTitle {
            get {
                return ResourceManager.GetString("NewsViewTitle", resourceCulture);
            }
        }
        
        internal static string NoDataStopResearchDescription1 {
            get {
                return ResourceManager.GetString("NoDataStopResearchDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataStopResearchDescription2 {
            get {
                return ResourceManager.GetString("NoDataStopResearchDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewLabTestDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewLabTestDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringActivityPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringActivityPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringAllergiesPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringAllergiesPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringAllergyDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringAllergyDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringAllergyDescription2 {
            get {
                return ResourceManager.GetString("NoDataViewStringAllergyDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringAppointmentDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringAppointmentDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringBloodPressurePanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringBloodPressurePanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringCaloriesPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringCaloriesPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringConditionDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringConditionDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringConditionDescription2 {
            get {
                return ResourceManager.GetString("NoDataViewStringConditionDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringConditionsPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringConditionsPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringFamilyHistoryDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringFamilyHistoryDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringFileVaultDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringFileVaultDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringImmunisationDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringImmunisationDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringJournalDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringJournalDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringJournalHeading {
            get {
                return ResourceManager.GetString("NoDataViewStringJournalHeading", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringLabResultsPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringLabResultsPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringLabTestDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringLabTestDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringMedicineDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringMedicineDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringMedicineDescription2 {
            get {
                return ResourceManager.GetString("NoDataViewStringMedicineDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringNutritionPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringNutritionPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringObservationDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringObservationDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringObservationDescription2 {
            get {
                return ResourceManager.GetString("NoDataViewStringObservationDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringPeriodPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringPeriodPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringProcedureDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringProcedureDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringQOLPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringQOLPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringRemindersDescription {
            get {
                return ResourceManager.GetString("NoDataViewStringRemindersDescription", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSharedHealthRecordListDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringSharedHealthRecordListDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSharedHealthRecordListHeading {
            get {
                return ResourceManager.GetString("NoDataViewStringSharedHealthRecordListHeading", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSideEffectDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringSideEffectDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSideEffectDescription2 {
            get {
                return ResourceManager.GetString("NoDataViewStringSideEffectDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSideEffectsPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringSideEffectsPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSleepPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringSleepPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSSharedHealthRecordListDescription2 {
            get {
                return ResourceManager.GetString("NoDataViewStringSSharedHealthRecordListDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSymptomDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringSymptomDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSymptomDescription2 {
            get {
                return ResourceManager.GetString("NoDataViewStringSymptomDescription2", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringSymptomsPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringSymptomsPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringTimelineDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringTimelineDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringTrackerDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringTrackerDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringTreatmentsPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringTreatmentsPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NoDataViewStringWeightPanelDescription1 {
            get {
                return ResourceManager.GetString("NoDataViewStringWeightPanelDescription1", resourceCulture);
            }
        }
        
        internal static string NutritionTrendViewTitle {
            get {
                return ResourceManager.GetString("NutritionTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string ObservationsListViewPageTitle {
            get {
                return ResourceManager.GetString("ObservationsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep1ViewPageDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep1ViewPageDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep1ViewPageSubDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep1ViewPageSubDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep1ViewPageTitle {
            get {
                return ResourceManager.GetString("OnBoardingStep1ViewPageTitle", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep2ViewPageDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep2ViewPageDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep2ViewPageTitle {
            get {
                return ResourceManager.GetString("OnBoardingStep2ViewPageTitle", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep3ViewPageDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep3ViewPageDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep3ViewPageTitle {
            get {
                return ResourceManager.GetString("OnBoardingStep3ViewPageTitle", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep4ViewPageDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep4ViewPageDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep4ViewPageTitle {
            get {
                return ResourceManager.GetString("OnBoardingStep4ViewPageTitle", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep5ViewPageDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep5ViewPageDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep5ViewPageTitle {
            get {
                return ResourceManager.GetString("OnBoardingStep5ViewPageTitle", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep6ViewPageDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep6ViewPageDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep6ViewPageTitle {
            get {
                return ResourceManager.GetString("OnBoardingStep6ViewPageTitle", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep7ViewPageDescription {
            get {
                return ResourceManager.GetString("OnBoardingStep7ViewPageDescription", resourceCulture);
            }
        }
        
        internal static string OnBoardingStep7ViewPageTitle {
            get {
                return ResourceManager.GetString("OnBoardingStep7ViewPageTitle", resourceCulture);
            }
        }
        
        internal static string PasswordRecoveryViewPageTitle {
            get {
                return ResourceManager.GetString("PasswordRecoveryViewPageTitle", resourceCulture);
            }
        }
        
        internal static string PasswordRecoveryViewStringMainText {
            get {
                return ResourceManager.GetString("PasswordRecoveryViewStringMainText", resourceCulture);
            }
        }
        
        internal static string PasswordRecoveryViewStringStep2MainText {
            get {
                return ResourceManager.GetString("PasswordRecoveryViewStringStep2MainText", resourceCulture);
            }
        }
        
        internal static string PasswordRecoveryViewStringStep2Title {
            get {
                return ResourceManager.GetString("PasswordRecoveryViewStringStep2Title", resourceCulture);
            }
        }
        
        internal static string TORMETOAboutUsMenuViewTitle {
            get {
                return ResourceManager.GetString("TORMETOAboutUsMenuViewTitle", resourceCulture);
            }
        }
        
        internal static string TORMETOAboutUsViewTitle {
            get {
                return ResourceManager.GetString("TORMETOAboutUsViewTitle", resourceCulture);
            }
        }
        
        internal static string PCAFAQsViewTitle {
            get {
                return ResourceManager.GetString("PCAFAQsViewTitle", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationAboutOurCharity {
            get {
                return ResourceManager.GetString("TORMETONavigationAboutOurCharity", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationAboutUs {
            get {
                return ResourceManager.GetString("TORMETONavigationAboutUs", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationConditionsInsights {
            get {
                return ResourceManager.GetString("TORMETONavigationConditionsInsights", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationInformation {
            get {
                return ResourceManager.GetString("TORMETONavigationInformation", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationNews {
            get {
                return ResourceManager.GetString("TORMETONavigationNews", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationSettings {
            get {
                return ResourceManager.GetString("TORMETONavigationSettings", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationSourcesOfSupport {
            get {
                return ResourceManager.GetString("TORMETONavigationSourcesOfSupport", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationSupport {
            get {
                return ResourceManager.GetString("TORMETONavigationSupport", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationSupportOurCharity {
            get {
                return ResourceManager.GetString("TORMETONavigationSupportOurCharity", resourceCulture);
            }
        }
        
        internal static string TORMETONavigationSupportResearch {
            get {
                return ResourceManager.GetString("TORMETONavigationSupportResearch", resourceCulture);
            }
        }
        
        internal static string TORMETONewsViewTitle {
            get {
                return ResourceManager.GetString("TORMETONewsViewTitle", resourceCulture);
            }
        }
        
        internal static string TORMETOSourceOfSupportViewTitle {
            get {
                return ResourceManager.GetString("TORMETOSourceOfSupportViewTitle", resourceCulture);
            }
        }
        
        internal static string TORMETOSupportResearchViewTitle {
            get {
                return ResourceManager.GetString("TORMETOSupportResearchViewTitle", resourceCulture);
            }
        }
        
        internal static string PrivacyComplianceViewTitle {
            get {
                return ResourceManager.GetString("PrivacyComplianceViewTitle", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyViewTitle {
            get {
                return ResourceManager.GetString("PrivacyPolicyViewTitle", resourceCulture);
            }
        }
        
        internal static string PrivacySettingViewTitle {
            get {
                return ResourceManager.GetString("PrivacySettingViewTitle", resourceCulture);
            }
        }
        
        internal static string ProceduresListViewPageTitle {
            get {
                return ResourceManager.GetString("ProceduresListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string ProfileViewStringDeleteAccountInfo {
            get {
                return ResourceManager.GetString("ProfileViewStringDeleteAccountInfo", resourceCulture);
            }
        }
        
        internal static string ProfileViewStringParentUserDescription {
            get {
                return ResourceManager.GetString("ProfileViewStringParentUserDescription", resourceCulture);
            }
        }
        
        internal static string ProfileViewStringSelectedUserManage {
            get {
                return ResourceManager.GetString("ProfileViewStringSelectedUserManage", resourceCulture);
            }
        }
        
        internal static string ProfileViewStringSubUserDescription {
            get {
                return ResourceManager.GetString("ProfileViewStringSubUserDescription", resourceCulture);
            }
        }
        
        internal static string ProfileViewStringTitle {
            get {
                return ResourceManager.GetString("ProfileViewStringTitle", resourceCulture);
            }
        }
        
        internal static string QOLTrendViewTitle {
            get {
                return ResourceManager.GetString("QOLTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string ReminderLabTestSettingSuccessDescription {
            get {
                return ResourceManager.GetString("ReminderLabTestSettingSuccessDescription", resourceCulture);
            }
        }
        
        internal static string ReminderSettingPauseSuccessDescription {
            get {
                return ResourceManager.GetString("ReminderSettingPauseSuccessDescription", resourceCulture);
            }
        }
        
        internal static string ReminderSettingPauseSuccessTitle {
            get {
                return ResourceManager.GetString("ReminderSettingPauseSuccessTitle", resourceCulture);
            }
        }
        
        internal static string ReminderSettingSuccessDescription {
            get {
                return ResourceManager.GetString("ReminderSettingSuccessDescription", resourceCulture);
            }
        }
        
        internal static string ReminderSettingSuccessTitle {
            get {
                return ResourceManager.GetString("ReminderSettingSuccessTitle", resourceCulture);
            }
        }
        
        internal static string RemindersResetAllRemindersConfirmation {
            get {
                return ResourceManager.GetString("RemindersResetAllRemindersConfirmation", resourceCulture);
            }
        }
        
        internal static string RemindersResetAllRemindersConfirmationButton {
            get {
                return ResourceManager.GetString("RemindersResetAllRemindersConfirmationButton", resourceCulture);
            }
        }
        
        internal static string RootViewStringTitle {
            get {
                return ResourceManager.GetString("RootViewStringTitle", resourceCulture);
            }
        }
        
        internal static string SharedChartViewTitle {
            get {
                return ResourceManager.GetString("SharedChartViewTitle", resourceCulture);
            }
        }
        
        internal static string SharedDocumentViewTitle {
            get {
                return ResourceManager.GetString("SharedDocumentViewTitle", resourceCulture);
            }
        }
        
        internal static string SharedHealthRecordListViewTitle {
            get {
                return ResourceManager.GetString("SharedHealthRecordListViewTitle", resourceCulture);
            }
        }
        
        internal static string SharedHealthRecordViewTitle {
            get {
                return ResourceManager.GetString("SharedHealthRecordViewTitle", resourceCulture);
            }
        }
        
        internal static string SharedNoteViewTitle {
            get {
                return ResourceManager.GetString("SharedNoteViewTitle", resourceCulture);
            }
        }
        
        internal static string ShareHealthRecordOptionsViewTitle {
            get {
                return ResourceManager.GetString("ShareHealthRecordOptionsViewTitle", resourceCulture);
            }
        }
        
        internal static string ShareHealthRecordViewNoSavedView {
            get {
                return ResourceManager.GetString("ShareHealthRecordViewNoSavedView", resourceCulture);
            }
        }
        
        internal static string ShareHealthRecordViewNoSharedView {
            get {
                return ResourceManager.GetString("ShareHealthRecordViewNoSharedView", resourceCulture);
            }
        }
        
        internal static string ShareHealthRecordViewTitle {
            get {
                return ResourceManager.GetString("ShareHealthRecordViewTitle", resourceCulture);
            }
        }
        
        internal static string SideEffectsListViewPageTitle {
            get {
                return ResourceManager.GetString("SideEffectsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string SignUpTermsString {
            get {
                return ResourceManager.GetString("SignUpTermsString", resourceCulture);
            }
        }
        
        internal static string SignUpViewConsentFooterText {
            get {
                return ResourceManager.GetString("SignUpViewConsentFooterText", resourceCulture);
            }
        }
        
        internal static string SignUpViewConsentSubTitle {
            get {
                return ResourceManager.GetString("SignUpViewConsentSubTitle", resourceCulture);
            }
        }
        
        internal static string SignUpViewConsentTitle {
            get {
                return ResourceManager.GetString("SignUpViewConsentTitle", resourceCulture);
            }
        }
        
        internal static string SignUpViewPageSubHeading {
            get {
                return ResourceManager.GetString("SignUpViewPageSubHeading", resourceCulture);
            }
        }
        
        internal static string SignUpViewPageTitle {
            get {
                return ResourceManager.GetString("SignUpViewPageTitle", resourceCulture);
            }
        }
        
        internal static string SignUpViewString {
            get {
                return ResourceManager.GetString("SignUpViewString", resourceCulture);
            }
        }
        
        internal static string SleepTrendViewTitle {
            get {
                return ResourceManager.GetString("SleepTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string StopResearchTitle {
            get {
                return ResourceManager.GetString("StopResearchTitle", resourceCulture);
            }
        }
        
        internal static string StrinDaysInternal {
            get {
                return ResourceManager.GetString("StrinDaysInternal", resourceCulture);
            }
        }
        
        internal static string StringAccept {
            get {
                return ResourceManager.GetString("StringAccept", resourceCulture);
            }
        }
        
        internal static string StringAcceptInvite {
            get {
                return ResourceManager.GetString("StringAcceptInvite", resourceCulture);
            }
        }
        
        internal static string StringAcceptInviteConfirmDescription {
            get {
                return ResourceManager.GetString("StringAcceptInviteConfirmDescription", resourceCulture);
            }
        }
        
        internal static string StringAcceptInviteConfirmTitle {
            get {
                return ResourceManager.GetString("StringAcceptInviteConfirmTitle", resourceCulture);
            }
        }
        
        internal static string StringAcceptInviteMessage {
            get {
                return ResourceManager.GetString("StringAcceptInviteMessage", resourceCulture);
            }
        }
        
        internal static string StringAddReminderTime {
            get {
                return ResourceManager.GetString("StringAddReminderTime", resourceCulture);
            }
        }
        
        internal static string StringAgeDiagnosed {
            get {
                return ResourceManager.GetString("StringAgeDiagnosed", resourceCulture);
            }
        }
        
        internal static string StringAllergiesBlockHeader {
            get {
                return ResourceManager.GetString("StringAllergiesBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringAllTime {
            get {
                return ResourceManager.GetString("StringAllTime", resourceCulture);
            }
        }
        
        internal static string StringApostrophe {
            get {
                return ResourceManager.GetString("StringApostrophe", resourceCulture);
            }
        }
        
        internal static string StringAppleHealth {
            get {
                return ResourceManager.GetString("StringAppleHealth", resourceCulture);
            }
        }
        
        internal static string StringAppointment {
            get {
                return ResourceManager.GetString("StringAppointment", resourceCulture);
            }
        }
        
        internal static string StringAppsAndDevices {
            get {
                return ResourceManager.GetString("StringAppsAndDevices", resourceCulture);
            }
        }
        
        internal static string StringAppsAndDevicesDescription {
            get {
                return ResourceManager.GetString("StringAppsAndDevicesDescription", resourceCulture);
            }
        }
        
        internal static string StringAt {
            get {
                return ResourceManager.GetString("StringAt", resourceCulture);
            }
        }
        
        internal static string StringAwaitingResponse {
            get {
                return ResourceManager.GetString("StringAwaitingResponse", resourceCulture);
            }
        }
        
        internal static string StringCamera {
            get {
                return ResourceManager.GetString("StringCamera", resourceCulture);
            }
        }
        
        internal static string StringCancel {
            get {
                return ResourceManager.GetString("StringCancel", resourceCulture);
            }
        }
        
        internal static string StringCarerMode {
            get {
                return ResourceManager.GetString("StringCarerMode", resourceCulture);
            }
        }
        
        internal static string StringCarerModeMessage1 {
            get {
                return ResourceManager.GetString("StringCarerModeMessage1", resourceCulture);
            }
        }
        
        internal static string StringCarerModeMessage2 {
            get {
                return ResourceManager.GetString("StringCarerModeMessage2", resourceCulture);
            }
        }
        
        internal static string StringCharts {
            get {
                return ResourceManager.GetString("StringCharts", resourceCulture);
            }
        }
        
        internal static string StringChartsDescription {
            get {
                return ResourceManager.GetString("StringChartsDescription", resourceCulture);
            }
        }
        
        internal static string StringChooseAPhoto {
            get {
                return ResourceManager.GetString("StringChooseAPhoto", resourceCulture);
            }
        }
        
        internal static string StringClone {
            get {
                return ResourceManager.GetString("StringClone", resourceCulture);
            }
        }
        
        internal static string StringClose {
            get {
                return ResourceManager.GetString("StringClose", resourceCulture);
            }
        }
        
        internal static string StringCompactView {
            get {
                return ResourceManager.GetString("StringCompactView", resourceCulture);
            }
        }
        
        internal static string StringConditionsBlockHeader {
            get {
                return ResourceManager.GetString("StringConditionsBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringConfirmation {
            get {
                return ResourceManager.GetString("StringConfirmation", resourceCulture);
            }
        }
        
        internal static string StringConfirmDeleteDraftMsg {
            get {
                return ResourceManager.GetString("StringConfirmDeleteDraftMsg", resourceCulture);
            }
        }
        
        internal static string StringConfirmDeleteMsg {
            get {
                return ResourceManager.GetString("StringConfirmDeleteMsg", resourceCulture);
            }
        }
        
        internal static string StringConfirmSaveDraftMsg {
            get {
                return ResourceManager.GetString("StringConfirmSaveDraftMsg", resourceCulture);
            }
        }
        
        internal static string StringConnect {
            get {
                return ResourceManager.GetString("StringConnect", resourceCulture);
            }
        }
        
        internal static string StringConsents {
            get {
                return ResourceManager.GetString("StringConsents", resourceCulture);
            }
        }
        
        internal static string StringContributingReminderErrorMessage {
            get {
                return ResourceManager.GetString("StringContributingReminderErrorMessage", resourceCulture);
            }
        }
        
        internal static string StringDaily {
            get {
                return ResourceManager.GetString("StringDaily", resourceCulture);
            }
        }
        
        internal static string StringDateRange {
            get {
                return ResourceManager.GetString("StringDateRange", resourceCulture);
            }
        }
        
        internal static string StringDay {
            get {
                return ResourceManager.GetString("StringDay", resourceCulture);
            }
        }
        
        internal static string StringDayRemainingDescription {
            get {
                return ResourceManager.GetString("StringDayRemainingDescription", resourceCulture);
            }
        }
        
        internal static string StringDays {
            get {
                return ResourceManager.GetString("StringDays", resourceCulture);
            }
        }
        
        internal static string StringDaysRemainingDescription {
            get {
                return ResourceManager.GetString("StringDaysRemainingDescription", resourceCulture);
            }
        }
        
        internal static string StringDeclineInvite {
            get {
                return ResourceManager.GetString("StringDeclineInvite", resourceCulture);
            }
        }
        
        internal static string StringDeclineInviteConfirmDescription {
            get {
                return ResourceManager.GetString("StringDeclineInviteConfirmDescription", resourceCulture);
            }
        }
        
        internal static string StringDeclineInviteConfirmTitle {
            get {
                return ResourceManager.GetString("StringDeclineInviteConfirmTitle", resourceCulture);
            }
        }
        
        internal static string StringDeclineInviteMessage {
            get {
                return ResourceManager.GetString("StringDeclineInviteMessage", resourceCulture);
            }
        }
        
        internal static string StringDeleteSavedViewConfirmMsg {
            get {
                return ResourceManager.GetString("StringDeleteSavedViewConfirmMsg", resourceCulture);
            }
        }
        
        internal static string StringDeleteSavedViewConfirmTitle {
            get {
                return ResourceManager.GetString("StringDeleteSavedViewConfirmTitle", resourceCulture);
            }
        }
        
        internal static string StringDiagnosedAtAged {
            get {
                return ResourceManager.GetString("StringDiagnosedAtAged", resourceCulture);
            }
        }
        
        internal static string StringDisclaimer {
            get {
                return ResourceManager.GetString("StringDisclaimer", resourceCulture);
            }
        }
        
        internal static string StringDisconnect {
            get {
                return ResourceManager.GetString("StringDisconnect", resourceCulture);
            }
        }
        
        internal static string StringDone {
            get {
                return ResourceManager.GetString("StringDone", resourceCulture);
            }
        }
        
        internal static string StringDose {
            get {
                return ResourceManager.GetString("StringDose", resourceCulture);
            }
        }
        
        internal static string StringDraft {
            get {
                return ResourceManager.GetString("StringDraft", resourceCulture);
            }
        }
        
        internal static string StringDuration {
            get {
                return ResourceManager.GetString("StringDuration", resourceCulture);
            }
        }
        
        internal static string StringEdit {
            get {
                return ResourceManager.GetString("StringEdit", resourceCulture);
            }
        }
        
        internal static string StringEditEntry {
            get {
                return ResourceManager.GetString("StringEditEntry", resourceCulture);
            }
        }
        
        internal static string StringEffectiveness {
            get {
                return ResourceManager.GetString("StringEffectiveness", resourceCulture);
            }
        }
        
        internal static string StringEnded {
            get {
                return ResourceManager.GetString("StringEnded", resourceCulture);
            }
        }
        
        internal static string StringEvery {
            get {
                return ResourceManager.GetString("StringEvery", resourceCulture);
            }
        }
        
        internal static string StringEveryDay {
            get {
                return ResourceManager.GetString("StringEveryDay", resourceCulture);
            }
        }
        
        internal static string StringExpired {
            get {
                return ResourceManager.GetString("StringExpired", resourceCulture);
            }
        }
        
        internal static string StringExpires {
            get {
                return ResourceManager.GetString("StringExpires", resourceCulture);
            }
        }
        
        internal static string StringExportToPDF {
            get {
                return ResourceManager.GetString("StringExportToPDF", resourceCulture);
            }
        }
        
        internal static string StringFamilyHistoryBlockHeader {
            get {
                return ResourceManager.GetString("StringFamilyHistoryBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringFather {
            get {
                return ResourceManager.GetString("StringFather", resourceCulture);
            }
        }
        
        internal static string StringFilterByCategories {
            get {
                return ResourceManager.GetString("StringFilterByCategories", resourceCulture);
            }
        }
        
        internal static string StringFinish {
            get {
                return ResourceManager.GetString("StringFinish", resourceCulture);
            }
        }
        
        internal static string StringFirstName {
            get {
                return ResourceManager.GetString("StringFirstName", resourceCulture);
            }
        }
        
        internal static string StringFormErrorMessage {
            get {
                return ResourceManager.GetString("StringFormErrorMessage", resourceCulture);
            }
        }
        
        internal static string StringFri {
            get {
                return ResourceManager.GetString("StringFri", resourceCulture);
            }
        }
        
        internal static string StringFromDate {
            get {
                return ResourceManager.GetString("StringFromDate", resourceCulture);
            }
        }
        
        internal static string StringGallery {
            get {
                return ResourceManager.GetString("StringGallery", resourceCulture);
            }
        }
        
        internal static string StringGoals {
            get {
                return ResourceManager.GetString("StringGoals", resourceCulture);
            }
        }
        
        internal static string StringGoalsDescription {
            get {
                return ResourceManager.GetString("StringGoalsDescription", resourceCulture);
            }
        }
        
        internal static string StringGoogleFit {
            get {
                return ResourceManager.GetString("StringGoogleFit", resourceCulture);
            }
        }
        
        internal static string StringGoogleFitConnected {
            get {
                return ResourceManager.GetString("StringGoogleFitConnected", resourceCulture);
            }
        }
        
        internal static string StringGoogleFitNotConnected {
            get {
                return ResourceManager.GetString("StringGoogleFitNotConnected", resourceCulture);
            }
        }
        
        internal static string StringGoogleFitNotInstalled {
            get {
                return ResourceManager.GetString("StringGoogleFitNotInstalled", resourceCulture);
            }
        }
        
        internal static string StringGoogleServicesNotAvailable {
            get {
                return ResourceManager.GetString("StringGoogleServicesNotAvailable", resourceCulture);
            }
        }
        
        internal static string StringJalvoria {
            get {
                return ResourceManager.GetString("StringJalvoria", resourceCulture);
            }
        }
        
        internal static string StringJalvoriaBrandSubtitle {
            get {
                return ResourceManager.GetString("StringJalvoriaBrandSubtitle", resourceCulture);
            }
        }
        
        internal static string StringHidePanel {
            get {
                return ResourceManager.GetString("StringHidePanel", resourceCulture);
            }
        }
        
        internal static string StringHistory {
            get {
                return ResourceManager.GetString("StringHistory", resourceCulture);
            }
        }
        
        internal static string StringHistoryDescription {
            get {
                return ResourceManager.GetString("StringHistoryDescription", resourceCulture);
            }
        }
        
        internal static string StringHowOften {
            get {
                return ResourceManager.GetString("StringHowOften", resourceCulture);
            }
        }
        
        internal static string StringImmunisationsBlockHeader {
            get {
                return ResourceManager.GetString("StringImmunisationsBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringImperial {
            get {
                return ResourceManager.GetString("StringImperial", resourceCulture);
            }
        }
        
        internal static string StringInfo {
            get {
                return ResourceManager.GetString("StringInfo", resourceCulture);
            }
        }
        
        internal static string StringInProgress {
            get {
                return ResourceManager.GetString("StringInProgress", resourceCulture);
            }
        }
        
        internal static string StringInstallFirst {
            get {
                return ResourceManager.GetString("StringInstallFirst", resourceCulture);
            }
        }
        
        internal static string StringIsOnGoing {
            get {
                return ResourceManager.GetString("StringIsOnGoing", resourceCulture);
            }
        }
        
        internal static string StringLabResultsBlockHeader {
            get {
                return ResourceManager.GetString("StringLabResultsBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringLabTestReminderDescription {
            get {
                return ResourceManager.GetString("StringLabTestReminderDescription", resourceCulture);
            }
        }
        
        internal static string StringLastImmunisation {
            get {
                return ResourceManager.GetString("StringLastImmunisation", resourceCulture);
            }
        }
        
        internal static string StringLastName {
            get {
                return ResourceManager.GetString("StringLastName", resourceCulture);
            }
        }
        
        internal static string StringMaintenance {
            get {
                return ResourceManager.GetString("StringMaintenance", resourceCulture);
            }
        }
        
        internal static string StringMajorEventsBlockHeader {
            get {
                return ResourceManager.GetString("StringMajorEventsBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringManagePermissions {
            get {
                return ResourceManager.GetString("StringManagePermissions", resourceCulture);
            }
        }
        
        internal static string StringMedicalNumber {
            get {
                return ResourceManager.GetString("StringMedicalNumber", resourceCulture);
            }
        }
        
        internal static string StringMedicinesBlockHeader {
            get {
                return ResourceManager.GetString("StringMedicinesBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringMetric {
            get {
                return ResourceManager.GetString("StringMetric", resourceCulture);
            }
        }
        
        internal static string StringMinutes {
            get {
                return ResourceManager.GetString("StringMinutes", resourceCulture);
            }
        }
        
        internal static string StringMon {
            get {
                return ResourceManager.GetString("StringMon", resourceCulture);
            }
        }
        
        internal static string StringMonthly {
            get {
                return ResourceManager.GetString("StringMonthly", resourceCulture);
            }
        }
        
        internal static string StringMore {
            get {
                return ResourceManager.GetString("StringMore", resourceCulture);
            }
        }
        
        internal static string StringMother {
            get {
                return ResourceManager.GetString("StringMother", resourceCulture);
            }
        }
        
        internal static string StringMyTrackers {
            get {
                return ResourceManager.GetString("StringMyTrackers", resourceCulture);
            }
        }
        
        internal static string StringMyTrackersDescription {
            get {
                return ResourceManager.GetString("StringMyTrackersDescription", resourceCulture);
            }
        }
        
        internal static string StringNew {
            get {
                return ResourceManager.GetString("StringNew", resourceCulture);
            }
        }
        
        internal static string StringNewEntry {
            get {
                return ResourceManager.GetString("StringNewEntry", resourceCulture);
            }
        }
        
        internal static string StringNewRequest {
            get {
                return ResourceManager.GetString("StringNewRequest", resourceCulture);
            }
        }
        
        internal static string StringNext {
            get {
                return ResourceManager.GetString("StringNext", resourceCulture);
            }
        }
        
        internal static string StringNextDueDate {
            get {
                return ResourceManager.GetString("StringNextDueDate", resourceCulture);
            }
        }
        
        internal static string StringNo {
            get {
                return ResourceManager.GetString("StringNo", resourceCulture);
            }
        }
        
        internal static string StringNoData {
            get {
                return ResourceManager.GetString("StringNoData", resourceCulture);
            }
        }
        
        internal static string StringNoExpiry {
            get {
                return ResourceManager.GetString("StringNoExpiry", resourceCulture);
            }
        }
        
        internal static string StringNoInternetConnection {
            get {
                return ResourceManager.GetString("StringNoInternetConnection", resourceCulture);
            }
        }
        
        internal static string StringNoSavedViewDescription1 {
            get {
                return ResourceManager.GetString("StringNoSavedViewDescription1", resourceCulture);
            }
        }
        
        internal static string StringNoSavedViewDescription2 {
            get {
                return ResourceManager.GetString("StringNoSavedViewDescription2", resourceCulture);
            }
        }
        
        internal static string StringNoSavedViewTitle {
            get {
                return ResourceManager.GetString("StringNoSavedViewTitle", resourceCulture);
            }
        }
        
        internal static string StringNoSharedWithMeViewsDescription1 {
            get {
                return ResourceManager.GetString("StringNoSharedWithMeViewsDescription1", resourceCulture);
            }
        }
        
        internal static string StringNoSharedWithMeViewsDescription2 {
            get {
                return ResourceManager.GetString("StringNoSharedWithMeViewsDescription2", resourceCulture);
            }
        }
        
        internal static string StringNotConnected {
            get {
                return ResourceManager.GetString("StringNotConnected", resourceCulture);
            }
        }
        
        internal static string StringNotConnectedMessage {
            get {
                return ResourceManager.GetString("StringNotConnectedMessage", resourceCulture);
            }
        }
        
        internal static string StringNothingYetHere {
            get {
                return ResourceManager.GetString("StringNothingYetHere", resourceCulture);
            }
        }
        
        internal static string StringNotRegisteredDonor {
            get {
                return ResourceManager.GetString("StringNotRegisteredDonor", resourceCulture);
            }
        }
        
        internal static string StringNoUpcomingReminder {
            get {
                return ResourceManager.GetString("StringNoUpcomingReminder", resourceCulture);
            }
        }
        
        internal static string StringObservation {
            get {
                return ResourceManager.GetString("StringObservation", resourceCulture);
            }
        }
        
        internal static string StringOf {
            get {
                return ResourceManager.GetString("StringOf", resourceCulture);
            }
        }
        
        internal static string StringOngoing {
            get {
                return ResourceManager.GetString("StringOngoing", resourceCulture);
            }
        }
        
        internal static string StringOops {
            get {
                return ResourceManager.GetString("StringOops", resourceCulture);
            }
        }
        
        internal static string StringOptional {
            get {
                return ResourceManager.GetString("StringOptional", resourceCulture);
            }
        }
        
        internal static string StringOther {
            get {
                return ResourceManager.GetString("StringOther", resourceCulture);
            }
        }
        
        internal static string StringOthers {
            get {
                return ResourceManager.GetString("StringOthers", resourceCulture);
            }
        }
        
        internal static string StringOwner {
            get {
                return ResourceManager.GetString("StringOwner", resourceCulture);
            }
        }
        
        internal static string StringPartnerReminderErrorDescription {
            get {
                return ResourceManager.GetString("StringPartnerReminderErrorDescription", resourceCulture);
            }
        }
        
        internal static string StringPartnerReminderErrorTitle {
            get {
                return ResourceManager.GetString("StringPartnerReminderErrorTitle", resourceCulture);
            }
        }
        
        internal static string StringPause {
            get {
                return ResourceManager.GetString("StringPause", resourceCulture);
            }
        }
        
        internal static string StringPauseSharing {
            get {
                return ResourceManager.GetString("StringPauseSharing", resourceCulture);
            }
        }
        
        internal static string StringPersonalAppPreferences {
            get {
                return ResourceManager.GetString("StringPersonalAppPreferences", resourceCulture);
            }
        }
        
        internal static string StringPlanOfCare {
            get {
                return ResourceManager.GetString("StringPlanOfCare", resourceCulture);
            }
        }
        
        internal static string StringPleaseWait {
            get {
                return ResourceManager.GetString("StringPleaseWait", resourceCulture);
            }
        }
        
        internal static string StringPostZipCode {
            get {
                return ResourceManager.GetString("StringPostZipCode", resourceCulture);
            }
        }
        
        internal static string StringPoweredBy {
            get {
                return ResourceManager.GetString("StringPoweredBy", resourceCulture);
            }
        }
        
        internal static string StringPrivacyDescription {
            get {
                return ResourceManager.GetString("StringPrivacyDescription", resourceCulture);
            }
        }
        
        internal static string StringProcedure {
            get {
                return ResourceManager.GetString("StringProcedure", resourceCulture);
            }
        }
        
        internal static string StringProfile {
            get {
                return ResourceManager.GetString("StringProfile", resourceCulture);
            }
        }
        
        internal static string StringProfilePhoto {
            get {
                return ResourceManager.GetString("StringProfilePhoto", resourceCulture);
            }
        }
        
        internal static string StringQuestionForDocBlockHeader {
            get {
                return ResourceManager.GetString("StringQuestionForDocBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringRecent {
            get {
                return ResourceManager.GetString("StringRecent", resourceCulture);
            }
        }
        
        internal static string StringRegisteredDonor {
            get {
                return ResourceManager.GetString("StringRegisteredDonor", resourceCulture);
            }
        }
        
        internal static string StringReminder {
            get {
                return ResourceManager.GetString("StringReminder", resourceCulture);
            }
        }
        
        internal static string StringReminderDescription {
            get {
                return ResourceManager.GetString("StringReminderDescription", resourceCulture);
            }
        }
        
        internal static string StringReminders {
            get {
                return ResourceManager.GetString("StringReminders", resourceCulture);
            }
        }
        
        internal static string StringRemindersOff {
            get {
                return ResourceManager.GetString("StringRemindersOff", resourceCulture);
            }
        }
        
        internal static string StringRemindersOn {
            get {
                return ResourceManager.GetString("StringRemindersOn", resourceCulture);
            }
        }
        
        internal static string StringRemove {
            get {
                return ResourceManager.GetString("StringRemove", resourceCulture);
            }
        }
        
        internal static string StringRemoveAccount {
            get {
                return ResourceManager.GetString("StringRemoveAccount", resourceCulture);
            }
        }
        
        internal static string StringRemoveContributorConfirmDescription {
            get {
                return ResourceManager.GetString("StringRemoveContributorConfirmDescription", resourceCulture);
            }
        }
        
        internal static string StringRemoveContributorConfirmTitle {
            get {
                return ResourceManager.GetString("StringRemoveContributorConfirmTitle", resourceCulture);
            }
        }
        
        internal static string StringRemovephoto {
            get {
                return ResourceManager.GetString("StringRemovephoto", resourceCulture);
            }
        }
        
        internal static string StringRemoveSubAccountConfirmDescription {
            get {
                return ResourceManager.GetString("StringRemoveSubAccountConfirmDescription", resourceCulture);
            }
        }
        
        internal static string StringRemoveSubAccountConfirmTitle {
            get {
                return ResourceManager.GetString("StringRemoveSubAccountConfirmTitle", resourceCulture);
            }
        }
        
        internal static string StringRequired {
            get {
                return ResourceManager.GetString("StringRequired", resourceCulture);
            }
        }
        
        internal static string StringResearchApp {
            get {
                return ResourceManager.GetString("StringResearchApp", resourceCulture);
            }
        }
        
        internal static string StringResetRemindersConfirmationMsg {
            get {
                return ResourceManager.GetString("StringResetRemindersConfirmationMsg", resourceCulture);
            }
        }
        
        internal static string StringSat {
            get {
                return ResourceManager.GetString("StringSat", resourceCulture);
            }
        }
        
        internal static string StringSavedViews {
            get {
                return ResourceManager.GetString("StringSavedViews", resourceCulture);
            }
        }
        
        internal static string StringSchedule {
            get {
                return ResourceManager.GetString("StringSchedule", resourceCulture);
            }
        }
        
        internal static string StringSearch {
            get {
                return ResourceManager.GetString("StringSearch", resourceCulture);
            }
        }
        
        internal static string StringSearchMyTrackers {
            get {
                return ResourceManager.GetString("StringSearchMyTrackers", resourceCulture);
            }
        }
        
        internal static string StringSearchResults {
            get {
                return ResourceManager.GetString("StringSearchResults", resourceCulture);
            }
        }
        
        internal static string StringSelectAll {
            get {
                return ResourceManager.GetString("StringSelectAll", resourceCulture);
            }
        }
        
        internal static string StringSelectAView {
            get {
                return ResourceManager.GetString("StringSelectAView", resourceCulture);
            }
        }
        
        internal static string StringSetReminders {
            get {
                return ResourceManager.GetString("StringSetReminders", resourceCulture);
            }
        }
        
        internal static string StringShare {
            get {
                return ResourceManager.GetString("StringShare", resourceCulture);
            }
        }
        
        internal static string StringSharedViews {
            get {
                return ResourceManager.GetString("StringSharedViews", resourceCulture);
            }
        }
        
        internal static string StringSideEffect {
            get {
                return ResourceManager.GetString("StringSideEffect", resourceCulture);
            }
        }
        
        internal static string StringSkip {
            get {
                return ResourceManager.GetString("StringSkip", resourceCulture);
            }
        }
        
        internal static string StringSocial {
            get {
                return ResourceManager.GetString("StringSocial", resourceCulture);
            }
        }
        
        internal static string StringSpecificWeekDays {
            get {
                return ResourceManager.GetString("StringSpecificWeekDays", resourceCulture);
            }
        }
        
        internal static string StringStart {
            get {
                return ResourceManager.GetString("StringStart", resourceCulture);
            }
        }
        
        internal static string StringStartEvent {
            get {
                return ResourceManager.GetString("StringStartEvent", resourceCulture);
            }
        }
        
        internal static string StringStopped {
            get {
                return ResourceManager.GetString("StringStopped", resourceCulture);
            }
        }
        
        internal static string StringStudyWelcomeDescription {
            get {
                return ResourceManager.GetString("StringStudyWelcomeDescription", resourceCulture);
            }
        }
        
        internal static string StringSuccess {
            get {
                return ResourceManager.GetString("StringSuccess", resourceCulture);
            }
        }
        
        internal static string StringSun {
            get {
                return ResourceManager.GetString("StringSun", resourceCulture);
            }
        }
        
        internal static string StringSwitchAccount {
            get {
                return ResourceManager.GetString("StringSwitchAccount", resourceCulture);
            }
        }
        
        internal static string StringSwitchContributorProfileMessage {
            get {
                return ResourceManager.GetString("StringSwitchContributorProfileMessage", resourceCulture);
            }
        }
        
        internal static string StringSwitchProfileBackToPrimaryMessage {
            get {
                return ResourceManager.GetString("StringSwitchProfileBackToPrimaryMessage", resourceCulture);
            }
        }
        
        internal static string StringSwitchProfileMessage {
            get {
                return ResourceManager.GetString("StringSwitchProfileMessage", resourceCulture);
            }
        }
        
        internal static string StringSwitchToContributeDescription {
            get {
                return ResourceManager.GetString("StringSwitchToContributeDescription", resourceCulture);
            }
        }
        
        internal static string StringSwitchToContributeTitle {
            get {
                return ResourceManager.GetString("StringSwitchToContributeTitle", resourceCulture);
            }
        }
        
        internal static string StringSwitchToMainAccountDescription {
            get {
                return ResourceManager.GetString("StringSwitchToMainAccountDescription", resourceCulture);
            }
        }
        
        internal static string StringSwitchToMainAccountTitle {
            get {
                return ResourceManager.GetString("StringSwitchToMainAccountTitle", resourceCulture);
            }
        }
        
        internal static string StringSwitchToSubAccountDescription {
            get {
                return ResourceManager.GetString("StringSwitchToSubAccountDescription", resourceCulture);
            }
        }
        
        internal static string StringSwitchToSubAccountTitle {
            get {
                return ResourceManager.GetString("StringSwitchToSubAccountTitle", resourceCulture);
            }
        }
        
        internal static string StringSymptom {
            get {
                return ResourceManager.GetString("StringSymptom", resourceCulture);
            }
        }
        
        internal static string StringSynchronising {
            get {
                return ResourceManager.GetString("StringSynchronising", resourceCulture);
            }
        }
        
        internal static string StringThu {
            get {
                return ResourceManager.GetString("StringThu", resourceCulture);
            }
        }
        
        internal static string StringTime {
            get {
                return ResourceManager.GetString("StringTime", resourceCulture);
            }
        }
        
        internal static string StringTimelineBlockHeader {
            get {
                return ResourceManager.GetString("StringTimelineBlockHeader", resourceCulture);
            }
        }
        
        internal static string StringTimes {
            get {
                return ResourceManager.GetString("StringTimes", resourceCulture);
            }
        }
        
        internal static string StringToDate {
            get {
                return ResourceManager.GetString("StringToDate", resourceCulture);
            }
        }
        
        internal static string StringTrack2TimesToEnableCharts {
            get {
                return ResourceManager.GetString("StringTrack2TimesToEnableCharts", resourceCulture);
            }
        }
        
        internal static string StringTrackerNotAvailable {
            get {
                return ResourceManager.GetString("StringTrackerNotAvailable", resourceCulture);
            }
        }
        
        internal static string StringTrackerNotAvailableDesc {
            get {
                return ResourceManager.GetString("StringTrackerNotAvailableDesc", resourceCulture);
            }
        }
        
        internal static string StringTrackYourHealth {
            get {
                return ResourceManager.GetString("StringTrackYourHealth", resourceCulture);
            }
        }
        
        internal static string StringTryAgain {
            get {
                return ResourceManager.GetString("StringTryAgain", resourceCulture);
            }
        }
        
        internal static string StringTue {
            get {
                return ResourceManager.GetString("StringTue", resourceCulture);
            }
        }
        
        internal static string StringUltimatePlan {
            get {
                return ResourceManager.GetString("StringUltimatePlan", resourceCulture);
            }
        }
        
        internal static string StringUnlimited {
            get {
                return ResourceManager.GetString("StringUnlimited", resourceCulture);
            }
        }
        
        internal static string StringUpcomingAppointments {
            get {
                return ResourceManager.GetString("StringUpcomingAppointments", resourceCulture);
            }
        }
        
        internal static string StringVersion {
            get {
                return ResourceManager.GetString("StringVersion", resourceCulture);
            }
        }
        
        internal static string StringVia {
            get {
                return ResourceManager.GetString("StringVia", resourceCulture);
            }
        }
        
        internal static string StringView {
            get {
                return ResourceManager.GetString("StringView", resourceCulture);
            }
        }
        
        internal static string StringWeAreSorry {
            get {
                return ResourceManager.GetString("StringWeAreSorry", resourceCulture);
            }
        }
        
        internal static string StringWed {
            get {
                return ResourceManager.GetString("StringWed", resourceCulture);
            }
        }
        
        internal static string StringWeekDaySelectorDescription {
            get {
                return ResourceManager.GetString("StringWeekDaySelectorDescription", resourceCulture);
            }
        }
        
        internal static string StringWeekly {
            get {
                return ResourceManager.GetString("StringWeekly", resourceCulture);
            }
        }
        
        internal static string StringWelcome {
            get {
                return ResourceManager.GetString("StringWelcome", resourceCulture);
            }
        }
        
        internal static string StringWideView {
            get {
                return ResourceManager.GetString("StringWideView", resourceCulture);
            }
        }
        
        internal static string StringWith {
            get {
                return ResourceManager.GetString("StringWith", resourceCulture);
            }
        }
        
        internal static string StringYearly {
            get {
                return ResourceManager.GetString("StringYearly", resourceCulture);
            }
        }
        
        internal static string StringYes {
            get {
                return ResourceManager.GetString("StringYes", resourceCulture);
            }
        }
        
        internal static string StringYou {
            get {
                return ResourceManager.GetString("StringYou", resourceCulture);
            }
        }
        
        internal static string StringYouAreUsing {
            get {
                return ResourceManager.GetString("StringYouAreUsing", resourceCulture);
            }
        }
        
        internal static string StringYourBasicInfo {
            get {
                return ResourceManager.GetString("StringYourBasicInfo", resourceCulture);
            }
        }
        
        internal static string SttringEvent {
            get {
                return ResourceManager.GetString("SttringEvent", resourceCulture);
            }
        }
        
        internal static string StudyIDPlaceholder {
            get {
                return ResourceManager.GetString("StudyIDPlaceholder", resourceCulture);
            }
        }
        
        internal static string SubAccountHelp {
            get {
                return ResourceManager.GetString("SubAccountHelp", resourceCulture);
            }
        }
        
        internal static string SubscriptionDowngradeViewConfirmation1 {
            get {
                return ResourceManager.GetString("SubscriptionDowngradeViewConfirmation1", resourceCulture);
            }
        }
        
        internal static string SubscriptionDowngradeViewConfirmation2 {
            get {
                return ResourceManager.GetString("SubscriptionDowngradeViewConfirmation2", resourceCulture);
            }
        }
        
        internal static string SubscriptionDowngradeViewDescription1 {
            get {
                return ResourceManager.GetString("SubscriptionDowngradeViewDescription1", resourceCulture);
            }
        }
        
        internal static string SubscriptionDowngradeViewDescription2 {
            get {
                return ResourceManager.GetString("SubscriptionDowngradeViewDescription2", resourceCulture);
            }
        }
        
        internal static string SubscriptionDowngradeViewTitle1 {
            get {
                return ResourceManager.GetString("SubscriptionDowngradeViewTitle1", resourceCulture);
            }
        }
        
        internal static string SubscriptionDowngradeViewTitle2 {
            get {
                return ResourceManager.GetString("SubscriptionDowngradeViewTitle2", resourceCulture);
            }
        }
        
        internal static string SubscriptionDowngradeViewTitle3 {
            get {
                return ResourceManager.GetString("SubscriptionDowngradeViewTitle3", resourceCulture);
            }
        }
        
        internal static string SubscriptionUpgradeViewDescription {
            get {
                return ResourceManager.GetString("SubscriptionUpgradeViewDescription", resourceCulture);
            }
        }
        
        internal static string SubscriptionUpgradeViewTitle {
            get {
                return ResourceManager.GetString("SubscriptionUpgradeViewTitle", resourceCulture);
            }
        }
        
        internal static string SwitchContributeStringEmptyScreenDescription {
            get {
                return ResourceManager.GetString("SwitchContributeStringEmptyScreenDescription", resourceCulture);
            }
        }
        
        internal static string SwitchContributeStringEmptyScreenTitle {
            get {
                return ResourceManager.GetString("SwitchContributeStringEmptyScreenTitle", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewAccountType {
            get {
                return ResourceManager.GetString("SwitchProfileViewAccountType", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewAccountTypeContributingAccount {
            get {
                return ResourceManager.GetString("SwitchProfileViewAccountTypeContributingAccount", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewAccountTypeMainAccount {
            get {
                return ResourceManager.GetString("SwitchProfileViewAccountTypeMainAccount", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewAccountTypeSubAccount {
            get {
                return ResourceManager.GetString("SwitchProfileViewAccountTypeSubAccount", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewStringContributorEmptyScreenDescription {
            get {
                return ResourceManager.GetString("SwitchProfileViewStringContributorEmptyScreenDescription", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewStringContributorEmptyScreenHeading {
            get {
                return ResourceManager.GetString("SwitchProfileViewStringContributorEmptyScreenHeading", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewStringEmptyScreenDescription {
            get {
                return ResourceManager.GetString("SwitchProfileViewStringEmptyScreenDescription", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewStringEmptyScreenTitle {
            get {
                return ResourceManager.GetString("SwitchProfileViewStringEmptyScreenTitle", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewStringTitle {
            get {
                return ResourceManager.GetString("SwitchProfileViewStringTitle", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewTabContribute {
            get {
                return ResourceManager.GetString("SwitchProfileViewTabContribute", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewTabContributors {
            get {
                return ResourceManager.GetString("SwitchProfileViewTabContributors", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewTabProfiles {
            get {
                return ResourceManager.GetString("SwitchProfileViewTabProfiles", resourceCulture);
            }
        }
        
        internal static string SwitchProfileViewTabSubAccounts {
            get {
                return ResourceManager.GetString("SwitchProfileViewTabSubAccounts", resourceCulture);
            }
        }
        
        internal static string SymptomsListViewPageTitle {
            get {
                return ResourceManager.GetString("SymptomsListViewPageTitle", resourceCulture);
            }
        }
        
        internal static string TermsOfUseViewTitle {
            get {
                return ResourceManager.GetString("TermsOfUseViewTitle", resourceCulture);
            }
        }
        
        internal static string TermsPoliciesConsentViewPageTitle {
            get {
                return ResourceManager.GetString("TermsPoliciesConsentViewPageTitle", resourceCulture);
            }
        }
        
        internal static string TokenLoginViewLoginContactProvider {
            get {
                return ResourceManager.GetString("TokenLoginViewLoginContactProvider", resourceCulture);
            }
        }
        
        internal static string TokenLoginViewLoginPlaceholder {
            get {
                return ResourceManager.GetString("TokenLoginViewLoginPlaceholder", resourceCulture);
            }
        }
        
        internal static string TokenLoginViewLoginSubHeading {
            get {
                return ResourceManager.GetString("TokenLoginViewLoginSubHeading", resourceCulture);
            }
        }
        
        internal static string TokenLoginViewLoginTokenNo {
            get {
                return ResourceManager.GetString("TokenLoginViewLoginTokenNo", resourceCulture);
            }
        }
        
        internal static string TrackerChartViewTitle {
            get {
                return ResourceManager.GetString("TrackerChartViewTitle", resourceCulture);
            }
        }
        
        internal static string TrackerEntryViewMoreDescription {
            get {
                return ResourceManager.GetString("TrackerEntryViewMoreDescription", resourceCulture);
            }
        }
        
        internal static string TrackerFilterViewTitle {
            get {
                return ResourceManager.GetString("TrackerFilterViewTitle", resourceCulture);
            }
        }
        
        internal static string TrackerGoalViewTitle {
            get {
                return ResourceManager.GetString("TrackerGoalViewTitle", resourceCulture);
            }
        }
        
        internal static string TrackerHistoryViewTitle {
            get {
                return ResourceManager.GetString("TrackerHistoryViewTitle", resourceCulture);
            }
        }
        
        internal static string TrackerListMenuSearchResultsViewNoTrackersFound {
            get {
                return ResourceManager.GetString("TrackerListMenuSearchResultsViewNoTrackersFound", resourceCulture);
            }
        }
        
        internal static string TrackerListMenuViewStringTitle {
            get {
                return ResourceManager.GetString("TrackerListMenuViewStringTitle", resourceCulture);
            }
        }
        
        internal static string TrackerMenuViewHelp {
            get {
                return ResourceManager.GetString("TrackerMenuViewHelp", resourceCulture);
            }
        }
        
        internal static string TrackerMenuViewSearchBarPlaceholder {
            get {
                return ResourceManager.GetString("TrackerMenuViewSearchBarPlaceholder", resourceCulture);
            }
        }
        
        internal static string TrackerMenuViewStringTitle {
            get {
                return ResourceManager.GetString("TrackerMenuViewStringTitle", resourceCulture);
            }
        }
        
        internal static string TrackerReminderViewTitle {
            get {
                return ResourceManager.GetString("TrackerReminderViewTitle", resourceCulture);
            }
        }
        
        internal static string TrackerViewHelpText {
            get {
                return ResourceManager.GetString("TrackerViewHelpText", resourceCulture);
            }
        }
        
        internal static string TrackerViewStringTitle {
            get {
                return ResourceManager.GetString("TrackerViewStringTitle", resourceCulture);
            }
        }
        
        internal static string TrendsMenuViewViewStringTitle {
            get {
                return ResourceManager.GetString("TrendsMenuViewViewStringTitle", resourceCulture);
            }
        }
        
        internal static string UnableProcessRequestString {
            get {
                return ResourceManager.GetString("UnableProcessRequestString", resourceCulture);
            }
        }
        
        internal static string UpdateAppViewPageTitle {
            get {
                return ResourceManager.GetString("UpdateAppViewPageTitle", resourceCulture);
            }
        }
        
        internal static string UpdateAppViewStringHeader {
            get {
                return ResourceManager.GetString("UpdateAppViewStringHeader", resourceCulture);
            }
        }
        
        internal static string UpdateAppViewStringText {
            get {
                return ResourceManager.GetString("UpdateAppViewStringText", resourceCulture);
            }
        }
        
        internal static string UploadProfilePhotoViewTitle {
            get {
                return ResourceManager.GetString("UploadProfilePhotoViewTitle", resourceCulture);
            }
        }
        
        internal static string UploadTrackerImageViewPageTitle {
            get {
                return ResourceManager.GetString("UploadTrackerImageViewPageTitle", resourceCulture);
            }
        }
        
        internal static string UserHealthRecordViewTitle {
            get {
                return ResourceManager.GetString("UserHealthRecordViewTitle", resourceCulture);
            }
        }
        
        internal static string UserLoginProfileUsernameDescription {
            get {
                return ResourceManager.GetString("UserLoginProfileUsernameDescription", resourceCulture);
            }
        }
        
        internal static string UserLoginProfileViewPageTitle {
            get {
                return ResourceManager.GetString("UserLoginProfileViewPageTitle", resourceCulture);
            }
        }
        
        internal static string VerificationViewRegisterAgain {
            get {
                return ResourceManager.GetString("VerificationViewRegisterAgain", resourceCulture);
            }
        }
        
        internal static string VerificationViewStringProblem {
            get {
                return ResourceManager.GetString("VerificationViewStringProblem", resourceCulture);
            }
        }
        
        internal static string VerificationViewStringTokenMsg {
            get {
                return ResourceManager.GetString("VerificationViewStringTokenMsg", resourceCulture);
            }
        }
        
        internal static string VerificationViewStringTokenMsg2 {
            get {
                return ResourceManager.GetString("VerificationViewStringTokenMsg2", resourceCulture);
            }
        }
        
        internal static string VerificationViewTitle {
            get {
                return ResourceManager.GetString("VerificationViewTitle", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen1Header {
            get {
                return ResourceManager.GetString("WalkthroughScreen1Header", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen1HighlightText {
            get {
                return ResourceManager.GetString("WalkthroughScreen1HighlightText", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen1Text {
            get {
                return ResourceManager.GetString("WalkthroughScreen1Text", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen2Header {
            get {
                return ResourceManager.GetString("WalkthroughScreen2Header", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen2HighlightText {
            get {
                return ResourceManager.GetString("WalkthroughScreen2HighlightText", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen2Text {
            get {
                return ResourceManager.GetString("WalkthroughScreen2Text", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen3Header {
            get {
                return ResourceManager.GetString("WalkthroughScreen3Header", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen3HighlightText {
            get {
                return ResourceManager.GetString("WalkthroughScreen3HighlightText", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen3Text {
            get {
                return ResourceManager.GetString("WalkthroughScreen3Text", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen4Header {
            get {
                return ResourceManager.GetString("WalkthroughScreen4Header", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen4HighlightText {
            get {
                return ResourceManager.GetString("WalkthroughScreen4HighlightText", resourceCulture);
            }
        }
        
        internal static string WalkthroughScreen4Text {
            get {
                return ResourceManager.GetString("WalkthroughScreen4Text", resourceCulture);
            }
        }
        
        internal static string WeightTrendViewTitle {
            get {
                return ResourceManager.GetString("WeightTrendViewTitle", resourceCulture);
            }
        }
        
        internal static string WelcomeStarterViewMessage {
            get {
                return ResourceManager.GetString("WelcomeStarterViewMessage", resourceCulture);
            }
        }
    }
}
