// Stands in for Microcharts: the chart entries a tracker tile's trend line is made of. Each keeps
// its value and colour; no chart view is drawn anywhere in the core.
using SkiaSharp;

namespace Microcharts
{
    public class ChartEntry
    {
        public ChartEntry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public SKColor Color { get; set; }
    }
}
