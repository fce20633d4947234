namespace Jalvoria.Messages
{
    /// <summary>
    /// MessagingCenter message asking the platform part to stop the health-store data sync.
    /// </summary>
    public class StopUserHealthDataSync
    {
    }
}
