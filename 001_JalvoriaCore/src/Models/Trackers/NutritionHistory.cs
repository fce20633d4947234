/*
 * NutritionHistory holds one day's totals of calories, carbohydrate, fat and protein. The totals
 * start at zero.
 */
using System;
using Jalvoria.Core.Helpers.Utility;

namespace Jalvoria.Core.Models.Trackers
{
    public class NutritionHistory
    {
        public NutritionHistory()
        {
            // RecordDate takes the shared DateTimeUtility value rather than DateTime's default.
            RecordDate = DateTimeUtility.MinDate;
            DailyTotalCalories = 0;
            DailyTotalCarbohydrate = 0;
            DailyTotalFat = 0;
            DailyTotalProtein = 0;
        }

        public DateTime RecordDate { get; set; }
        public double DailyTotalCalories { get; set; }
        public double DailyTotalCarbohydrate { get; set; }
        public double DailyTotalFat { get; set; }
        public double DailyTotalProtein { get; set; }
    }
}
