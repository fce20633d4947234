/*
 * NutritionServing describes one serving of a food: its ids and descriptions, a metric amount and
 * unit, a number of units, the nutrient values that serving carries, and a Selected flag. The
 * constructor sets strings to empty, every nutrient to zero, and both MetricServingAmount and
 * NumberOfUnits to one.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class NutritionServing
    {
        public NutritionServing()
        {
            Id = string.Empty;
            ExternalServingId = string.Empty;
            Description = string.Empty;
            MeasurementDescription = string.Empty;
            // MetricServingAmount starts at one rather than zero, as NumberOfUnits does, so a
            // fresh serving counts as one unit of one metric amount.
            MetricServingAmount = 1;
            MetricServingUnit = string.Empty;
            NumberOfUnits = 1;
            // Nutrient values start at zero, so a serving read before they are filled in reports
            // none of each nutrient.
            Calories = 0;
            Calcium = 0;
            Carbohydrate = 0;
            Fiber = 0;
            Sugar = 0;
            Protein = 0;
            Iron = 0;
            Fat = 0;
            MonounsaturatedFat = 0;
            PolyunsaturatedFat = 0;
            SaturatedFat = 0;
            TransFat = 0;
            Cholesterol = 0;
            Potassium = 0;
            Sodium = 0;
            VitaminA = 0;
            VitaminC = 0;
            VitaminD = 0;
            Url = string.Empty;
            Selected = false;
        }

        public string Id { get; set; }
        public string ExternalServingId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// CustomDescription is the only string the constructor leaves unset, so it is null until
        /// assigned.
        /// </summary>
        public string CustomDescription { get; set; }
        public string MeasurementDescription { get; set; }
        public double MetricServingAmount { get; set; }
        public string MetricServingUnit { get; set; }
        public double NumberOfUnits { get; set; }
        public double Calories { get; set; }
        public double Calcium { get; set; }
        public double Carbohydrate { get; set; }
        public double Fiber { get; set; }
        public double Sugar { get; set; }
        public double Protein { get; set; }
        public double Iron { get; set; }
        public double Fat { get; set; }
        public double MonounsaturatedFat { get; set; }
        public double PolyunsaturatedFat { get; set; }
        public double SaturatedFat { get; set; }
        public double TransFat { get; set; }
        public double Cholesterol { get; set; }
        public double Potassium { get; set; }
        public double Sodium { get; set; }
        public double VitaminA { get; set; }
        public double VitaminC { get; set; }
        public double VitaminD { get; set; }
        public string Url { get; set; }
        public bool Selected { get; set; }
    }
}
