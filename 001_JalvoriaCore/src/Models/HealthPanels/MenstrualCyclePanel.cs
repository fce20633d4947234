/*
 * A panel that lays out cycle data by month. Each MenstrualCycleMonth holds day entries with a
 * date, colour and day type. The panel adds average period and cycle lengths and one message with
 * a title, description and days remaining. The constructors create the lists and the message, so
 * none of them start null.
 */
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Generic;
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.HealthPanels
{
	public class MenstrualCycleDay
	{
		public MenstrualCycleDay()
		{
			Date = DateTimeUtility.MinDate;
			Colour = string.Empty;
			Type = MenstrualCycleDayType.Normal;
		}

		public DateTime Date { get; set; }
		public string Colour { get; set; }
		public MenstrualCycleDayType Type { get; set; }

	}

	public class MenstrualCycleMessage
	{
		public MenstrualCycleMessage()
		{
			Title = string.Empty;
			Description = string.Empty;
			Colour = string.Empty;
			Type = MenstrualCycleDayType.Normal;

		}

		public string Title { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// DaysRemaining is a string and the only member the constructor leaves null.
		/// </summary>
		public string DaysRemaining { get; set; }
		public string Colour { get; set; }
		public MenstrualCycleDayType Type { get; set; }

	}

	public class MenstrualCycleMonth
	{
		public MenstrualCycleMonth()
		{
			// Month and Year default to the current local date at construction; Month is 1 to 12,
			// as DateTime.Month gives.
			Month = DateTime.Now.Month;
			Year = DateTime.Now.Year;
			MonthName = string.Empty;
			CycleDays = new List<MenstrualCycleDay>();
		}

		public int Month { get; set; }
		public int Year { get; set; }
		public string MonthName { get; set; }

		public List<MenstrualCycleDay> CycleDays { get; set; }

	}

	public class MenstrualCyclePanel : HealthPanel
	{
		/// <summary>
		/// There is no explicit base() here, but C# still runs the HealthPanel constructor first.
		/// </summary>
		public MenstrualCyclePanel()
		{
			CycleMonths = new List<MenstrualCycleMonth>();
			Message = new MenstrualCycleMessage();
			AvgPeriodsLength = 0.0;
			AvgCycleLength = 0.0;
		}

		public double AvgPeriodsLength { get; set; }
		public double AvgCycleLength { get; set; }

		public List<MenstrualCycleMonth> CycleMonths { get; set; }

		public MenstrualCycleMessage Message { get; set; }

	}
}
