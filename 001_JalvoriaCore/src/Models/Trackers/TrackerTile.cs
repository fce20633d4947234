/*
 * TrackerTile holds what a tracker tile shows: readings with up to two units, a result, a
 * RagOption, icons, a period, trend values and draft progress. The constructor sets strings to
 * empty, Rag to NoRag, TileType to TrendLine and DraftProgress to 5.
 */
using System;
using System.Collections.Generic;
using Jalvoria.Core.Helpers;

namespace Jalvoria.Core.Models.Trackers
{
	public class TrackerTile
	{
		public TrackerTile()
		{
			Id = string.Empty;
			Name = string.Empty;
			Reading = string.Empty;
			Reading1 = string.Empty;
			Reading2 = string.Empty;
			ReadingUnit1 = string.Empty;
			ReadingUnit2 = string.Empty;
			Result = string.Empty;
			Rag = RagOption.NoRag;
			RelatedCategories = string.Empty;
			InsightsId = string.Empty;
			Icon = string.Empty;
			DeviceLogo = string.Empty;
			RelatedCategories = string.Empty;
			ThemeColour = string.Empty;
			TileType = TrackerTileType.TrendLine;
			Period = string.Empty;
			ThemeColour = string.Empty;
			ShowTick = false;
			IsDevice = false;
			Period = string.Empty;
			CustomTracker = false;
			DraftProgress = 5;
		}

		public string Id { get; set; }
		public string Name { get; set; }
		public string Reading { get; set; }
		public string Reading1 { get; set; }
		public string Reading2 { get; set; }
		public string ReadingUnit1 { get; set; }
		public string ReadingUnit2 { get; set; }
		public string Result { get; set; }
		public string Icon { get; set; }
		public string DeviceLogo { get; set; }
		public RagOption Rag { get; set; }
		public string Period { get; set; }
		public DateTime? StartDate { get; set; }
		public DateTime? LastUpdatedByUser { get; set; }
		/// <summary>
		/// The constructor does not create Trend, so it is null until assigned, as are StartDate
		/// and LastUpdatedByUser.
		/// </summary>
		public List<float> Trend { get; set; }
		public TrackerTileType TileType { get; set; }
		public string RelatedCategories { get; set; }
		public string InsightsId { get; set; }
		public string ThemeColour { get; set; }
		public bool IsDevice { get; set; }
		public bool ShowTick { get; set; }
		public bool CustomTracker { get; set; }
		public double DraftProgress { get; set; }
	}
}
