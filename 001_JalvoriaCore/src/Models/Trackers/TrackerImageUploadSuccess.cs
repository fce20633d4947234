/*
 * TrackerImageUploadSuccess wraps a TrackerImageUrl as Success, which is null until assigned.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerImageUploadSuccess
    {
        public TrackerImageUploadSuccess()
        {

        }

        public TrackerImageUrl Success { get; set; }
    }
}
