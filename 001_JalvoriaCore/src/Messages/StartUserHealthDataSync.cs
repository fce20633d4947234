namespace Jalvoria.Messages
{
    /// <summary>
    /// MessagingCenter message asking the platform part to start syncing health-store data.
    /// </summary>
    public class StartUserHealthDataSync
    {
    }
}
