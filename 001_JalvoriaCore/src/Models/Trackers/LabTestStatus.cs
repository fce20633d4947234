namespace Jalvoria.Core.Models.Trackers
{
    /// <summary>
    /// Switches a lab test on or off for the user. The members are spelled in lower camel case, as
    /// the callers set them, like TrackerStatus.
    /// </summary>
    public class LabTestStatus
    {
        public LabTestStatus()
        {
            labTestId = string.Empty;
            active = false;
        }

        public string labTestId { get; set; }
        public bool active { get; set; }
    }
}
