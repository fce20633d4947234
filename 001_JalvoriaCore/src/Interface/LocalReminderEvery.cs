namespace Jalvoria.Core.Interface
{
    /// <summary>
    /// Limits passed to LocalReminder.Update. OpenApp is 64, the number of local notifications
    /// iOS keeps pending for one app. Update currently asks the server for every update whatever
    /// limit it is given, so the value does not change what is scheduled.
    /// </summary>
    public static class LocalReminderEvery
    {
        public const int OpenApp = 64;
    }
}
