/*
 * Models the goals a user has set. UserGoal is a summary with streaks, an achieved percentage and
 * descriptive text. UserGoalEntry stores the values entered for one goal, with the chosen
 * comparison, period and unit and an optional deadline. UserGoalGroup groups summaries under a
 * name. The constructors set strings to empty, counts to zero and create the list.
 */
using Jalvoria.Core.Models.Generic;
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Goals
{
	public class UserGoal
	{
		public UserGoal()
		{
			GoalId = string.Empty;
			Name = string.Empty;
			UserGoalEntryId = string.Empty;
			Description = string.Empty;
			LatestStreaks = 0;
			BestStreaks = 0;
			GoalAchievedPercentage = 0;
			GoalAchievedDescription = string.Empty;
			PeriodOptionDescription = string.Empty;
			ComparisonOptionDescription = string.Empty;
			Disabled = false;
			ProgressColour = string.Empty;
			IsRecommendation = false;
		}
		
		public string GoalId { get; set; }
		public string UserGoalEntryId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int LatestStreaks { get; set; }
		public int BestStreaks { get; set; }
		/// <summary>
		/// Stored as a whole number; nothing here limits it to 0 to 100.
		/// </summary>
		public int GoalAchievedPercentage { get; set; }
		public string GoalAchievedDescription { get; set; }
		/// <summary>
		/// GoalDescription is the only string the constructor skips, so it starts null; ByDate also
		/// starts null.
		/// </summary>
		public string GoalDescription { get; set; }
		public string ComparisonOptionDescription { get; set; }
		public string PeriodOptionDescription { get; set; }
		public DateTime? ByDate { get; set; }
		public bool Disabled { get; set; }
		public string ProgressColour { get; set; }
		public bool IsRecommendation { get; set; }
	}
	
	public class UserGoalEntry
	{
		public UserGoalEntry()
		{
			Id = string.Empty;
			GoalId = string.Empty;
			Unit = string.Empty;
			Value01 = string.Empty;
			Value02 = string.Empty;
			Value03 = string.Empty;
			ComparisonId = string.Empty;
			PeriodId = string.Empty;
		}
		
		public string Id { get; set; }
		public string GoalId { get; set; }
		public string Unit { get; set; }
		/// <summary>
		/// Up to three raw values held as strings; nothing here parses them or checks ComparisonId
		/// and PeriodId against any option list.
		/// </summary>
		public string Value01 { get; set; }
		public string Value02 { get; set; }
		public string Value03 { get; set; }
		public string ComparisonId { get; set; }
		public string PeriodId { get; set; }
		public DateTime? ByWhen { get; set; }
		/// <summary>
		/// With internal set, only code in this assembly can assign these timestamps directly; both
		/// start null.
		/// </summary>
		public DateTime? CreationDate { get; internal set; }
		public DateTime? LastUpdated { get; internal set; }
	}
	

	public class UserGoalGroup
	{
		public UserGoalGroup()
		{
			Id = string.Empty;
			GroupName = string.Empty;
			UserGoals = new List<UserGoal>();
		}
		
		public string Id { get; set; }
		public string GroupName { get; set; }
		public List<UserGoal> UserGoals { get; set; }
	}
}
