/*
 * Wraps a single integer count, which starts at zero.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class CountResult
	{
		public CountResult()
		{
		}

		public int Count { get; set; }
	}
}
