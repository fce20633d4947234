/*
 * Models one value shown on a health panel and how it tracks against a goal. HealthPanelItem holds
 * a numeric and a text value with unit, formatting, and a rag colour and result.
 * HealthPanelItemGoal holds up to two goal values, the progress and whether the goal is met.
 * HealthPanelItemProgressBar describes how that progress is drawn.
 */
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Generic;
using System;

namespace Jalvoria.Core.Models.HealthPanels
{
	public class HealthPanelItem
	{
		public HealthPanelItem()
		{
			Id = string.Empty;
			Name = string.Empty;
			Icon = string.Empty;
			Value = 0.0;
			Unit = string.Empty;
			TextValue = string.Empty;
			FormattedValue = string.Empty;
			RagColour = string.Empty;
			RagResult = string.Empty;
		}

		public string Id { get; set; }
		public string Name { get; set; }
		public string Icon { get; set; }
		public double Value { get; set; }
		public string Unit { get; set; }
		public string TextValue { get; set; }
		public string FormattedValue { get; set; }
		public string RagColour { get; set; }
		public string RagResult { get; set; }
		/// <summary>
		/// Show is not set, so it starts false; Goal starts null until a goal is attached.
		/// </summary>
		public bool Show { get; set; }
		public HealthPanelItemGoal Goal { get; set; }

	}


	public class HealthPanelItemGoal
	{
		public HealthPanelItemGoal()
		{
			ProgressValue = 0.0;
			GoalValue1 = 0.0;
			GoalValue2 = 0.0;
			Unit = string.Empty;
			FormattedValue = string.Empty;
			IsGoalMet = false;
		}

		public double ProgressValue { get; set; }
		public double GoalValue1 { get; set; }
		public double GoalValue2 { get; set; }
		public string Unit { get; set; }
		public string FormattedValue { get; set; }
		public bool IsGoalMet { get; set; }

		/// <summary>
		/// The constructor leaves ProgressBar null, unlike the other members.
		/// </summary>
		public HealthPanelItemProgressBar ProgressBar { get; set; }

	}

	public class HealthPanelItemProgressBar
	{
		public HealthPanelItemProgressBar()
		{
			Percentage = 0.0;
			Colour = string.Empty;
			// Bar is the default drawing style, and Percentage starts at 0.
			Type = ProgressBarType.Bar;
		}

		public double Percentage { get; set; }
		public string Colour { get; set; }
		public ProgressBarType Type { get; set; }
	}

}
