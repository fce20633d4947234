/*
 * Wraps a SuccessMessage under Success, which the constructor leaves null.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class SuccessStatus
	{
		public SuccessStatus()
		{

		}

		public SuccessMessage Success { get; set; }
	}
}
