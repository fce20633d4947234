/*
 * Wraps one string id, initialised to empty rather than null.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class EntityId
	{
		public EntityId()
		{
			Id = string.Empty;
		}

		public string Id { get; set; }
	}
}
