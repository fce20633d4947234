/*
 * Declares the shared enumerations used by the services and view models: platforms, record kinds,
 * notifications, question and tracker display, sharing options, settings, scheduling units and
 * medicine dosing. Most members carry explicit numbers, so adding a member there never shifts the
 * others. Where numbers are implicit, as in VisitType and AggregateTime, inserting a member
 * renumbers every member after it. Several enums start at 1 or skip a number, so their default
 * value of 0 names no member. Some names repeat across enums with different numbers, so a value
 * cannot be cast from one enum to another and keep its meaning.
 */
using System;

namespace Jalvoria.Core.Models
{
    /// <summary>
    /// Numbering starts at 1, so default(Platform) is 0, which names neither Android nor Ios.
    /// </summary>
    public enum Platform
    {
        Android = 1,
        Ios = 2
    }

    /// <summary>
    /// Values run from 0 to 26 with no gaps, and Home is 0, so an uninitialised notification type
    /// reads as Home.
    /// </summary>
    public enum NotificationTypes
    {
        Home = 0,
        Appointment = 1,
        Medicine = 2,
        ToDo = 3,
        Procedure = 4,
        Immunisation = 5,
        NoConditionAdded = 6,
        NoConditionSeverityAdded = 7,
        NoConditionRelatedTrackerUpdated = 8,
        NoTreatmentAdded = 9,
        NoTreatmentEffectivenessAdded = 10,
        NoAllergyAdded = 11,
        NoAllergySeverityAdded = 12,
        NoSymptomAdded = 13,
        NoSymptomSeverityAdded = 14,
        NoSideEffectAdded = 15,
        AppointmentConfirmation = 16, // notification to ask user to confirm appointment after the schedule date time 
        AppointmentConditionAssociation = 17, // notification to ask user to associate the appointment with condition, if not associated with the condition, for example to ask why the meeting
        ProcedureConfirmation = 18, // notification to ask user to confirm procedure after the schedule date time 
        ProcedureConditionAssociation = 19, // notification to ask user to associate the procedure with condition, if not associated with the condition, for example to ask why the meeting
        Tracker = 20, // special tracker notifications like how am i feeling tracker,
        LabTest = 21, // is used for push notification to display lab tests
        PushNotificationTracker = 22, // used for push notification to go to tracker page from notification
        PushNotificationCustomUrl = 23, // used for push notification to go to custom url, no specific purpose, generic
        PushNotificationHealthRecord = 24, // used for push notification to clicking the notification will go to app health record page
        PushNotificationTrackerRecordId = 25, // used for push notification to clicking the notification will go to app with tracker id
        PushNotificationHealthRecordId = 26, // used for push notification to clicking the notification will go to app with health record id (click on the notification i am passed away, but get a chance to write the open letter) this is only for jalvoria clients
        MedicationTrackerReminder = 27,
        UserConditionReminder = 28,

        // The names the Android part uses for the values above.
        HomeScreen = Home,
        UserAppointmentReminder = Appointment,
        UserMedicineReminder = Medicine,
        UserProcedureReminder = Procedure,
        UserImmunisationReminder = Immunisation,
        AppTrackerReminder = Tracker,
        LabtestReminder = LabTest,
        TrackerReminder = PushNotificationTracker,
        CustomUrl = PushNotificationCustomUrl,
        TrackerCustomReminder = PushNotificationTrackerRecordId
    }

    /// <summary>
    /// Values 0 to 12 name the same kinds as MedicalHistoryType, which spells 7 as Allergies. From
    /// 13 the two enums diverge: FamilyHistory is 13 here and 20 there. An integer cast between
    /// them therefore keeps its meaning only up to Tracker (12).
    /// </summary>
    public enum DataType
    {
        None = 0,
        Appointment = 1,
        Procedure = 2,
        Problem = 3,
        Observation = 4,
        Condition = 5,
        Immunisation = 6,
        Allergy = 7,
        SideEffect = 8,
        Symptom = 9,
        Treatment = 10,
        LabTest = 11,
        Tracker = 12,
        FamilyHistory = 13,
        Contact = 14,
        AllergyType = 15,
        BodyArea = 16,
        Bookmark = 17,
        Category = 18,
        Charity = 19,
        CharityCampaign = 20,
        DailyTrackerCategory = 21,
        DetailedData = 22,
        DiagnosedBy = 23,
        DosagePeriodUnit = 24,
        DosageUnit = 25,
        FoodInstruction = 26,
        GeoIPContent = 27,
        HealthRecordFilter = 28,
        HealthRecordFilterDetail = 29,
        ImmunisationType = 30,
        LabTestCategory = 31,
        LabTestPanel = 32,
        LinkedField = 33,
        LinkedFieldData = 34,
        ListItem = 35,
        MedicineDeliveryVia = 36,
        MedicineForm = 37,
        Preparation = 38,
        Device = 39,
        Food = 40,
        TreatmentEffectiveness = 41,
        AllergySeverity = 42,
        ConditionSeverity = 43,
        SideEffectSeverity = 44,
        SymptomSeverity = 45,
    }

    /// <summary>
    /// Numbering starts at 0, so an unset question type reads as SingleChoice.
    /// </summary>
    public enum QuestionType
    {
        SingleChoice = 0,
        MultiChoice = 1,
        Matrix = 2,
        Paragraph = 3,
        Text = 4,
        Slider = 5,
        DateRange = 6,
        SingleDateTime = 7,
        HtmlBlock = 8,
        Duration = 9,
        GymSets = 10,
        Tempo = 11,
    }

    /// <summary>
    /// Health Record Sharing - Who type is for (Never saved in database)
    /// </summary>
    public enum HealthRecordRelatedTo
    {
        /// <summary>
        /// None is 0 and is the default value. IMedicineService.GetCustomUserMedicines takes this
        /// enum as its relatedTo argument.
        /// </summary>
        None = 0,
        Condition = 1,
        Allergy = 2,
        Other = 3,
    }

    /// <summary>
    /// Health Record > Sharing Type
    /// </summary>
    public enum HealthRecordViewOptionType
    {
        AppointmentBlock = 1,
        AllergyBlock = 2,
        MedicineBlock = 3, // WE CALL THIS (Medication & Treatment Block)
        SideEffectTimeline = 4,
        SymptomTimeline = 5,
        ImmunisationBlock = 6,
        /// <summary>
        /// No member has the value 7; the numbers jump from ImmunisationBlock (6) to Condition (8).
        /// That leaves 44 members against a highest value of 45, so indexing by position is off by
        /// one from Condition onward.
        /// </summary>
        Condition = 8,
        AppointmentTimeline = 9,
        Journal = 10,
        ProcedureTimeline = 11,
        LabTestTimeline = 12,
        ObservationTimeline = 13,
        PrivateNoteTimeline = 14,
        TrackerTimeline = 15,
        TrackerNoteTimeline = 16,
        DeviceTimeline = 17,
        UserName = 18,
        UserContactNumber = 19,
        QuestionsForYourDoctor = 20,
        DateRangeFrom = 21,
        DateRangeTo = 22,
        MajorEventBlock = 23,
        HowAmIDoing = 24,
        FamilyHistoryBlock = 25,
        MedicalNumber = 26,
        Name = 27,
        AgeDOB = 28,
        CountryOfBirth = 29,
        Ethnicity = 30,
        EmailAddress = 31,
        ContactTelephone = 32,
        Weight = 33,
        Height = 34,
        BloodType = 35,
        DonorStatus = 36,
        ShowConditionBlock = 37,
        ShowTimelineBlock = 38,
        Documents = 39,
        AllergySeverity = 40,
        MedicineEffectiveness = 41,
        ConditionSeverity = 42,
        IncludeDisabledLabResults = 43,
        LabResultCategory = 44,
        ShowLabResultsBlock = 45
    }

    /// <summary>
    /// Only None is numbered. Emergency, Appointment and Hospitalisation take 1, 2 and 3 from their
    /// declaration order, so inserting a member before Hospitalisation would change its value.
    /// </summary>
    public enum VisitType
    {
        None = 0,
        Emergency,
        Appointment,
        Hospitalisation
    }

    /// <summary>
    /// Use in FollowUp Period (unit)
    /// </summary>
    public enum DurationUnits
    {
        /// <summary>
        /// Values rise from Day 1 to Year 4, so a larger value means a longer unit. Day is also 1
        /// in IntervalUnits, but it is 4 in AggregateTime.
        /// </summary>
        Day = 1,
        Week = 2,
        Month = 3,
        Year = 4
    }

    public enum IntervalUnits
    {
        Day = 1,
        Hour = 2,
    }

    /// <summary>
    /// Implicit values are None 0, Year 1, Month 2, Week 3, Day 4 and Hour 5. Here a larger value
    /// means a finer grouping, the reverse of DurationUnits.
    /// </summary>
    public enum AggregateTime
    {
        None = 0,
        Year,
        Month,
        Week,
        Day,
        Hour
    }

    /// <summary>
    /// Values run 1 to 3 with no zero member, so an unset schedule matches none of the three.
    /// </summary>
    public enum ReminderSchedule
    {
        EveryDay = 1,
        SpecificWeekDays = 2,
        DaysInternal = 3
    }

    public enum TimelineChartPointShape
    {
        Circle = 0,
        Diamond = 1,
        Square = 2
    }

    /// <summary>
    /// Values rise with importance, from None 0 to High 3, so comparing the integers orders entries
    /// by importance.
    /// </summary>
    public enum JournalImportance
    {
        None = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }

    /// <summary>
    /// Custom (1) sits before the fixed periods, so only OneWeek (2) through SixMonths (5) grow
    /// longer with their value. NoExpiry (0) is the default.
    /// </summary>
    public enum HealthRecordExpiryOption
    {
        NoExpiry = 0,
        Custom = 1,
        OneWeek = 2,
        OneMonth = 3,
        ThreeMonths = 4,
        SixMonths = 5,
    }

    public enum SubscriptionFeature
    {
        Trackers = 1,
        Carers = 2,
        SubAccounts = 3,
        ShareInvites = 4,
        Devices = 5,
        Conditions = 6,
        LabTestResults = 7
    }

    /// <summary>
    /// Patient is 0, so an uninitialised user type reads as Patient.
    /// </summary>
    public enum UserType
    {
        Patient = 0,
        Carer = 1,
        Doctor = 2,
    }

    /// <summary>
    /// Only use in Request Provider (TokenBased for API calls with auth token eg. patient APIs, NonTokenBased for API calls without auth token eg. identity APIs, content APIs)
    /// </summary>
    public enum HttpRequestAuthType
    {
        TokenBased = 1,
        NonTokendBased = 2
    }

    public enum ApplicationType
    {
        JavaScript = 0,           // To Be Converted to base 64
        NativeConfidential = 1    // AuthorizationCode Grant
    }

    /// <summary>
    /// Mobile > Preferences > macros type
    /// </summary>
    public enum GoalFieldType
    {
        Text = 1,
        Duration = 2,
        Macronutrients = 3
    }

    /// <summary>
    /// For SideEffect, Symptom, Immunisation, Allergy, Condition, LabTest, TrackerDaily
    /// </summary>
    public enum TrackerTileType
    {
        Tick = 0, //SideEffect(is side effect experienced), Symptom(is symptom Present)
        TrendLine = 1,
        SquaredResult = 2,
        CircledResult = 3,
        Device = 4, //Sleep, SleepTime, 24hrsteps/#
        Draft = 5
    }

    /// <summary>
    /// Both is 3, the bitwise OR of HealthPanelsOnly (1) and TimelineOnly (2). The enum has no
    /// Flags attribute, so (view &amp; HealthPanelsOnly) != 0 is true for Both while view ==
    /// HealthPanelsOnly is false.
    /// </summary>
    public enum MyHealthViews
    {
        HealthPanelsOnly = 1,
        TimelineOnly = 2,
        Both = 3
    }

    /// <summary>
    /// Values 1 to 6 follow the day's meal order, so sorting by value puts meals in chronological
    /// order.
    /// </summary>
    public enum NutritionMealTime
    {
        Breakfast = 1,
        MorningSnacks = 2,
        Lunch = 3,
        AfternoonSnacks = 4,
        Dinner = 5,
        EveningSnacks = 6,
    }

    public enum HealthPanelSettings
    {
        None = 0,
        CaloriesIncludeActivity = 1,
        NutritionNetCarbs = 2,
        RecentUpdatesView = 3,
        LabTestView = 4,
        HealthPanelSortingOrder = 5,
        HealthPanelShowHide = 6
    }

    public enum OnBoardingProcessAboutWeight
    {
        HappyWithWeight = 1,
        LoseWeight = 2,
        GainMuscle = 3
    }

    /// <summary>
    /// Values 1 to 5 rise with activity, from Sedentary lowest to ExtremelyActive highest.
    /// </summary>
    public enum OnBoardingProcessAcivityLevel
    {
        Sedentary = 1,
        LightlyActive = 2,
        ModeratelyActive = 3,
        VeryActive = 4,
        ExtremelyActive = 5
    }

    /// <summary>
    /// for start of the week (depends on country), for the calendar, for day/week/month/year calculation, this is client specific API base response
    /// </summary>
    public enum StartOfWeek
    {
        /// <summary>
        /// Sunday 0 and Monday 1 equal DayOfWeek.Sunday and DayOfWeek.Monday in System. So
        /// (DayOfWeek)startOfWeek gives the matching day, and default(StartOfWeek) is Sunday.
        /// </summary>
        Monday = 1,
        Sunday = 0
    }

    /// <summary>
    /// Menstrual Cycle - Trackers
    /// </summary>
    public enum MenstrualCycleDayType
    {
        /// <summary>
        /// Normal is 0, so a day with no type set reads as Normal.
        /// </summary>
        Normal = 0,
        Period = 1,
        FertileWindow = 2,
        MostFertileTime = 3,
        PredictedOvulationDay = 4
    }

    /// <summary>
    /// Son is 0, so an unset relationship reads as Son rather than as Self (8) or Other (9).
    /// </summary>
    public enum UserRelationship
    {
        Son = 0,
        Daughter = 1,
        Child = 2,
        Parent = 3,
        Guardian = 4,
        Spouse = 5,
        DomesticPartner = 6,
        Relative = 7,
        Self = 8,
        Other = 9,
    }

    /// <summary>
    /// For Notifications > 
    /// </summary>
    public enum NotificationStatus
    {
        None = 0,
        Pending = 1,
        Created = 2,
        Deleted = 3,
        Paused = 4
    }

    /// <summary>
    /// For Notifications > Target Page > Target Page Type (common, can be used by StartPage, PushNotification, MedicationReminder...), function UseTargetPageTypeToNavigate()
    /// </summary>
    public enum NotificationTargetPageType
    {
        /// <summary>
        /// uses app pages
        /// </summary>
        AppPage = 1,
        /// <summary>
        /// use external url (for push notifications)
        /// </summary>
        ExternalUrl = 2
    }

    public enum ProgressBarType
    {
        Circle = 1,
        Bar = 2
    }

    /// <summary>
    /// Numbering does not follow declaration order. By value the order is LastUpdate 1, LastWeek 2,
    /// LastMonth 3, Today 4, ThisWeek 5 and ThisMonth 6, so sorting by value does not reproduce the
    /// order written here.
    /// </summary>
    public enum PanelPeriod
    {
        LastUpdate = 1,
        Today = 4,
        ThisWeek = 5,
        LastWeek = 2,
        ThisMonth = 6,
        LastMonth = 3
    }

    /// <summary>
    /// For Notifications
    /// </summary>
    public enum NotificationRemindMeType
    {
        /// <summary>
        /// No member has the value 0 or 2. Notification (1) is the value that
        /// ILocalReminderService's disable call refers to.
        /// </summary>
        Notification = 1,
        ExternalStory = 3,
        InAppStory = 4,
        InAppReminder = 5
    }

    public enum AppTypes
    {
        PartnerApp = 1,   // Digital Health
        ResearchApp = 2   // Internal / External Research
    }

    /// <summary>
    /// For patient invitation
    /// </summary>
    public enum ContributorInvitationType
    {
        None = 0,
        Accepted = 1,
        AwaitingResponse = 2,
        Declined = 3,
    }

    /// <summary>
    /// For LabTest
    /// </summary>
    public enum LabTestResult
    {
        /// <summary>
        /// Low, Normal and High rise from 1 to 3. None (0) is the default and lies outside that
        /// range.
        /// </summary>
        None = 0,
        Low = 1,
        Normal = 2,
        High = 3
    }

    /// <summary>
    /// For Use By Subscribe To
    /// </summary>
    public enum MedicalHistoryType
    {
        /// <summary>
        /// Values 13 to 19 here, AgeToday through Device, do not match DataType at the same number.
        /// For example, Device is 19 here but 39 in DataType.
        /// </summary>
        None = 0,
        Appointment = 1,
        Procedure = 2,
        Problem = 3,
        Observation = 4,
        Condition = 5,
        Immunisation = 6,
        Allergies = 7,
        SideEffect = 8,
        Symptom = 9,
        Treatment = 10,
        LabTest = 11,
        Tracker = 12,
        AgeToday = 13,
        Born = 14,
        Joined = 15,
        OtherTreatment = 16,
        AllergyTreatment = 17,
        HowIamDoing = 18,
        Device = 19,
        FamilyHistory = 20,
        Contact = 21
    }

    /// <summary>
    /// For Device 
    /// </summary>
    public enum DeviceConnectedStatus
    {
        /// <summary>
        /// None is -1, so default(DeviceConnectedStatus) is 0, which is Disconnected, not None.
        /// </summary>
        None = -1,
        Disconnected = 0,
        Connected = 1,
        DisconnectedManually = 2
    }

    public enum ContactTypes
    {
        None = 0,
        Organisation = 1,
        Doctor = 2,
        Person = 3
    }

    public enum MedicineType
    {
        None = 0,
        Medicine = 1, // follow MedicineForm
        Herbal = 2, // follow MedicineForm
        DietSupplements = 3 // follow DietSupplement
    }

    public enum MedicineDosageFrequencyType
    {
        None = 0,
        Daily = 1,
        One_Off = 2,
        Weekly = 3,
        Monthly = 4,
        EveryXHours = 5,
        EveryXDays = 6,
        EveryXWeeks = 7,
        EveryXMonths = 8,
    }

    public enum MedicineDoseMaxType
    {
        None = 0,
        PerDay = 1,
        Per24Hours = 2
    }
}
