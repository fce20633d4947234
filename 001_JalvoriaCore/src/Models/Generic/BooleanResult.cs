/*
 * Wraps one bool result, which starts false until a caller sets it.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class BooleanResult
	{
		public BooleanResult()
		{
			Result = false;
		}

		public bool Result { get; set; }
	}
}
