/*
 * Kinds of data shown on the Today view, each with an explicit number; None is 0 and the default,
 * and the other kinds run from 1 to 18 without gaps.
 */
namespace Jalvoria.Core.Helpers
{
    public enum TodayDataType
    {
        None = 0,
        Appointment = 1,
        Condition = 2,
        Symptom = 3,
        Medicine = 4,
        SideEffect = 5,
        Allergy = 6,
        Immunisation = 7,
        Procedure = 8,
        Observation = 9,
        LabResult = 10,
        FamilyHistory = 11,
        Tracker = 12,
        Nutrition = 13,
        Insights = 14,
        TodayBlock = 15,
        Reminders = 16,
        Covid19 = 17,
        Device = 18
    }
}
