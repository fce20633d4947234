/*
 * NutritionUserMealItem names one food and serving in a meal as text, and all three strings start
 * empty.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class NutritionUserMealItem
    {
        public NutritionUserMealItem()
        {
            Id = string.Empty;
            FoodName = string.Empty;
            ServingDescription = string.Empty;
        }

        public string Id { get; set; }
        public string FoodName { get; set; }
        public string ServingDescription { get; set; }
    }
}
