/*
 * Defines goal templates and how they are grouped. Each Goal lists comparison and period options
 * as DataItem pairs, the allowed units and a field type, and GoalGroup gathers goals under a name.
 * The constructors create empty lists, so callers can add items straight away.
 */
using Jalvoria.Core.Models.Generic;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Goals
{
	public class Goal
	{
		public Goal()
		{
			GoalId = string.Empty;
			Name = string.Empty;
			ComparisonOptions = new List<DataItem>();
			PeriodOptions = new List<DataItem>();
			Units = new List<string>();
			// Fields default to the Text input type.
			FieldType = GoalFieldType.Text;
		}
		
		public string GoalId { get; set; }
		public string Name { get; set; }
		public List<DataItem> ComparisonOptions { get; set; }
		public List<DataItem> PeriodOptions { get; set; }
		public List<string> Units { get; set; }
		public GoalFieldType FieldType { get; set; }
	}

	public class GoalGroup
	{
		public GoalGroup()
		{
			Id = string.Empty;
			GroupName = string.Empty;
			Goals = new List<Goal>();
		}
		
		public string Id { get; set; }
		public string GroupName { get; set; }
		public List<Goal> Goals { get; set; }
	}
}
