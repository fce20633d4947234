/*
 * Category record; the empty constructor leaves all four strings null.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class Category
	{
		public Category ()
		{
		}

		public string Id { get; set; }
		
		public string Name { get; set; }

		public string Icon { get; set; }

		public string LangCode { get; set; }

	}
}
