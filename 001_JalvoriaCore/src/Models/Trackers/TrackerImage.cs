/*
 * TrackerImage carries an image URL, which starts empty, and image bytes, which start as null.
 */
namespace Jalvoria.Core.Models.Trackers
{
	public class TrackerImage
	{
		public TrackerImage()
		{
			ImageUrl = string.Empty;
			ImageFile = null;
		}

		public string ImageUrl { get; set; }
		public byte[] ImageFile { get; set; }
	}
}
