/*
 * TrackerTileData carries one tracker's value, unit, result, RAG colour and record date. Only
 * Result gets a default, an empty string.
 */
using System;

namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerTileData
    {
        public TrackerTileData()
        {
            Result = string.Empty;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string RagColour { get; set; }
        public string Value { get; set; }
        public string Result { get; set; }
        public string Unit { get; set; }
        public DateTime RecordDate { get; set; }
    }
}
