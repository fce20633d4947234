/*
 * Holds a Guid-keyed title and text; Id starts as Guid.Empty.
 */
using System;

namespace Jalvoria.Core.Models.Generic
{
	public class Content{
		public Content ()
		{
		}

		public Guid Id { get; set; }	
		public string Title { get; set; }
		public string Text { get; set; }

	}
}
