/*
 * Wraps a message string that starts empty rather than null.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class SuccessMessage
	{
		public SuccessMessage()
		{
			Message = string.Empty;
		}

		public string Message { get; set; }
	}
}
