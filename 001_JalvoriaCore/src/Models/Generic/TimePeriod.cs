/*
 * Labels a span from StartTime to EndTime; both TimeSpans start at zero and Period starts empty.
 */
using System;

namespace Jalvoria.Core.Models.Generic
{
	public class TimePeriod
	{
		public string Period { get; set; } = string.Empty;
		public TimeSpan StartTime { get; set; }
		public TimeSpan EndTime { get; set; }
	}
}
