/*
 * Id and text pair; the empty constructor leaves both null.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class DataItem
	{

		public DataItem()
		{

		}

		public DataItem(string id, string text)
		{
			Id = id;
			Text = text;
		}

		public string Id { get; set; }
		public string Text { get; set; }
	}
}
