/*
 * Limits a double or int to [min, max]. When min exceeds max, max wins: 5.Clamp(10, 3) gives 3.
 */
using System;
using System.ComponentModel;

namespace Jalvoria.Core.Helpers
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class NumericExtensions
	{
		public static double Clamp(this double self, double min, double max)
		{
			return Math.Min(max, Math.Max(self, min));
		}

		public static int Clamp(this int self, int min, int max)
		{
			return Math.Min(max, Math.Max(self, min));
		}
	}
}
