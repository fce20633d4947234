/*
 * NutritionFoodEntry records an amount of one food along with a chosen serving id. The constructor
 * creates an empty NutritionFood, so Food starts out non-null.
 */
using System;

namespace Jalvoria.Core.Models.Trackers
{
    public class NutritionFoodEntry
    {
        public NutritionFoodEntry()
        {
            Food = new NutritionFood();
            Amount = 0;
            Selected = false;
            SelectedServingId = string.Empty;
        }

        public DateTime RecordDate { get; set; }
        public NutritionFood Food { get; set; }
        public string SelectedServingId { get; set; }
        public double Amount { get; set; }
        public bool Selected { get; set; }
    }
}
