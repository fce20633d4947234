/*
 * UserWomenPeriodEntry records one period with start and end dates, a cycle length and a day
 * count. Both dates start at DateTimeUtility.MinDate, the counts at zero, and IsEndDateEstimated
 * at true.
 */
using System;
using Jalvoria.Core.Helpers.Utility;

namespace Jalvoria.Core.Models.Trackers
{
	public class UserWomenPeriodEntry
	{
		public UserWomenPeriodEntry()
		{
			Id = string.Empty;
			IsEndDateEstimated = true;
			StartDate = DateTimeUtility.MinDate;
			EndDate = DateTimeUtility.MinDate;
			CycleLength = 0;
			PeriodDays = 0;
		}

		public string Id { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime? EndDate { get; set; }
		public bool IsEndDateEstimated { get; set; }
		public int CycleLength { get; set; }
		public int PeriodDays { get; set; }
		public DateTime? CreationDate { get; internal set; }
		public DateTime? LastUpdated { get; internal set; }
	}
}
