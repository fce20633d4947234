/*
 * Two contracts for reading and sharing a patient's health record. IHealthRecordService covers the
 * dashboard count, the onboarding timeline check, and the shareable health-record views: create,
 * read, update, delete, stop sharing, and the user data behind one view. It also reads each
 * section (appointments, major events, allergies, conditions, medicines, immunisations, family
 * history, lab results) plus a paged timeline. Most section reads take a from/to date pair that
 * defaults to null. Conditions and lab results also take their id lists as single strings.
 * IMyHealthService reads health panels and saves the user's panel settings as one list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthPanels;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Models.LabTests;

namespace Jalvoria.Core.Services.HealthRecord
{
    /// <summary>
    /// GetHealthRecordCount takes a non-nullable date, and HasTimeline answers with a BooleanResult
    /// object rather than a bool. Section reads return concrete Lists, while DeleteHealthRecordView
    /// returns a bare Task, leaving the inherited HasError and Error as its only outcome.
    /// </summary>
    public interface IHealthRecordService : IBaseService
    {
        /// <summary>
        /// Gets the health record count (#appointments, #allergies, #medication etc.) what dashboard uses (for Dashboard)
        /// </summary>
        /// <returns></returns>
        Task<HealthRecordCount> GetHealthRecordCount(System.DateTime date);

        /// <summary>
        /// RETURN TRUE/FALSE BASED ON IF THE USER HAS HEALTH RECORDS OR NOT (FOR ONBOARDING PROCESS)
        /// </summary>
        /// <returns></returns>
        Task<BooleanResult> HasTimeline();

        /// <summary>
        /// Get health record view details(views)
        /// </summary>
        /// <returns></returns>
        Task<List<HealthRecordView>> GetHealthRecordViews(string keyword);

        /// <summary>
        /// Get Health Records
        /// </summary>
        /// <returns></returns>
        Task<List<HealthRecordView>> GetHealthRecordViewsSharedWithMe();

        /// <summary>
        /// Gets a single health record view by view id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        Task<HealthRecordView> GetHealthRecordView(string Id);

        /// <summary>
        /// Update and create take the same whole HealthRecordView and both answer with
        /// SuccessStatus. StopHealthRecordSharing also takes a whole view rather than an id, unlike
        /// DeleteHealthRecordView.
        /// </summary>
        Task<SuccessStatus> UpdateHealthRecordView(HealthRecordView healthRecordView);

        Task<SuccessStatus> CreateHealthRecordView(HealthRecordView healthRecordView);

        Task DeleteHealthRecordView(string viewId);
        Task<SuccessStatus> StopHealthRecordSharing(HealthRecordView healthRecordView);
        /// <summary>
        /// Returns the user data attached to one view, looked up by the same string view id used by
        /// DeleteHealthRecordView.
        /// </summary>
        Task<HealthRecordViewDetailUserData> GetHealthRecordDetailUserData(string viewId);

        /// <summary>
        /// 
        /// Health Record of Appointments
        /// 
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        Task<List<UserAppointment>> GetHealthRecordUpcomingAppointments(System.DateTime? fromDate = default(System.DateTime?), System.DateTime? toDate = default(System.DateTime?));

        /// <summary>
        /// 
        /// Health Record of MajorEvent
        /// 
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        Task<List<UserMajorEvent>> GetHealthRecordMajorEvents(System.DateTime? fromDate = default(System.DateTime?), System.DateTime? toDate = default(System.DateTime?));

        /// <summary>
        /// 
        /// Health Record of Allergies
        /// 
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        Task<List<UserAllergy>> GetHealthRecordAllergies(System.DateTime? fromDate = default(System.DateTime?), System.DateTime? toDate = default(System.DateTime?));

        /// <summary>
        /// 
        /// Health Record of Conditions
        /// 
        /// </summary>
        /// <param name="selectedConditionIds">string patient condition ids sepereted with ,</param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        Task<List<UserCondition>> GetHealthRecordConditions(string selectedConditionIds, System.DateTime? fromDate = default(System.DateTime?), System.DateTime? toDate = default(System.DateTime?));

        /// <summary>
        /// 
        /// Health Record of Medications
        /// 
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        Task<List<UserMedicine>> GetHealthRecordMedicines(System.DateTime? fromDate = default(System.DateTime?), System.DateTime? toDate = default(System.DateTime?));

        /// <summary>
        /// 
        /// Health Record of Immunisation
        /// 
        /// </summary>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        Task<List<UserImmunisation>> GetHealthRecordImmunisations(System.DateTime? fromDate = default(System.DateTime?), System.DateTime? toDate = default(System.DateTime?));

        /// <summary>
        /// 
        /// Health Record of Family History
        /// 
        /// </summary>
        /// <returns></returns>
        Task<List<UserFamilyHistory>> GetHealthRecordFamilyHistory();

        /// <summary>
        /// 
        /// Health Record of Lab Results
        /// 
        /// </summary>
        /// <param name="cateogryIds">string labtest category ids sepereted with ,</param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        Task<List<UserLabTest>> GetHealthRecordLabResults(string cateogryIds, System.DateTime? fromDate = default(System.DateTime?), System.DateTime? toDate = default(System.DateTime?));

        /// <summary>
        /// 
        /// Health Record of Timelines 
        /// 
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="timelineFilter"></param>
        /// <returns></returns>
        Task<List<Models.HealthRecords.Timeline>> GetHealthRecordTimeline(int pageNo, int pageSize, TimelineFilter timelineFilter);

        /// <summary>
        /// HealthRecordViewSimple is a separate type from HealthRecordView. These list and by-id
        /// reads mirror GetHealthRecordViews and GetHealthRecordView, but the list takes no
        /// keyword.
        /// </summary>
        Task<List<HealthRecordViewSimple>> GetHealthRecordSimpleViews();
        Task<HealthRecordViewSimple> GetHealthRecordSimpleViewById(string viewId);
    }

    /// <summary>
    /// Also extends IBaseService, so callers check HasError and Error on whichever of the two
    /// services they called.
    /// </summary>
    public interface IMyHealthService : IBaseService
    {
        Task<List<HealthPanel>> GetHealthPanelAll();
        /// <summary>
        /// Settings go in as one list per call, and the reply is a SuccessStatus rather than the
        /// updated panels. Panels come back only from GetHealthPanelAll or GetHealthPanel.
        /// </summary>
        Task<SuccessStatus> UpdateHealthPanelSetting(List<UserHealthPanelSetting> healthPanelSettingList);
        /// <summary>
        /// Fetches one panel by its string id, the same HealthPanel type that GetHealthPanelAll
        /// returns in a list.
        /// </summary>
        Task<HealthPanel> GetHealthPanel(string healthPanelId);
    }
}
