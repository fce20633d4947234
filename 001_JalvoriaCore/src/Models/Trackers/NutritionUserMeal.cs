/*
 * NutritionUserMeal is a user-defined meal with a name, a description, a list of items and a
 * separate ItemsCount. The constructor starts the list empty and the count at zero.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Trackers
{
    public class NutritionUserMeal
    {
        public NutritionUserMeal()
        {
            Id = string.Empty;
            Name = string.Empty;
            ItemsCount = 0;
            Description = string.Empty;
            Selected = false;
            MealItems = new List<NutritionUserMealItem>();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ItemsCount is stored separately, and nothing in this type updates it when MealItems
        /// changes.
        /// </summary>
        public int ItemsCount { get; set; }
        public List<NutritionUserMealItem> MealItems { get; set; }
        public string Description { get; set; }
        public bool Selected { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
    }
}
