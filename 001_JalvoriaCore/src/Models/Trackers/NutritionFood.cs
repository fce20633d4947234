/*
 * NutritionFood describes a food item, optionally linked to an external food id. It holds
 * descriptive text, a default serving and amount, and the list of servings the food can be
 * measured in. The constructor sets every string to empty, the default amount to zero and Servings
 * to an empty list, so none of them starts as null.
 */
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Trackers
{
    public class NutritionFood
    {
        public NutritionFood()
        {
            Id = string.Empty;
            ExternalFoodId = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
            CustomDescription = string.Empty;
            DefaultServing = string.Empty;
            BrandName = string.Empty;
            Url = string.Empty;
            DefaultAmount = 0;
            Servings = new List<NutritionServing>();
        }

        public string Id { get; set; }
        public string ExternalFoodId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CustomDescription { get; set; }
        public string BrandName { get; set; }
        public string Url { get; set; }
        public string DefaultServing { get; set; }
        public double DefaultAmount { get; set; }
        public List<NutritionServing> Servings { get; set; }
    }
}
