/*
 * TrackerInfo describes a tracker's display and capabilities: its info URL, its step progress, and
 * flags for charts, goals, drafts, editing and the entry limit.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        public string InfoUrl { get; set; } = string.Empty;
        /// <summary>
        /// StepsCount and CurrentStep both start at one, so a new instance reads as step one of
        /// one.
        /// </summary>
        public int StepsCount { get; set; } = 1;
        public int CurrentStep { get; set; } = 1;
        public TrackerInfo() { }
        public bool HasCharts { get; set; }
        public bool HasGoal { get; set; }
        public bool HasDraft { get; set; }
        public bool AllowSaveAsDraft { get; set; }
        public bool CanEdit { get; set; }
        public bool IsEntryLimitReached { get; set; }
    }
}
