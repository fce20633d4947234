/*
 * A health panel holding a list of TrackerTile entries, created empty.
 */
using Jalvoria.Core.Models.Trackers;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.HealthPanels
{
	public class TilePanel : HealthPanel
	{
		public TilePanel() : base()
		{
			Tiles = new List<TrackerTile>();
		}

		public List<TrackerTile> Tiles { get; set; }
	}
}
