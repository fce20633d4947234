/*
 * TrackerImageUrl carries one message string, which starts empty.
 */
namespace Jalvoria.Core.Models.Trackers
{
	public class TrackerImageUrl
	{
		public TrackerImageUrl()
		{
			Message = string.Empty;
		}

		public string Message { get; set; }
	}
}
