/*
 * The answers gathered during onboarding: name, location, age, gender, weight and height each with
 * its unit text, and the weight and activity choices. Strings start empty; the numbers start at 0
 * and the two enums at their 0 value.
 */
namespace Jalvoria.Core.Models.Users
{
    public class OnBoardingProcessData
    {
        public OnBoardingProcessData()
        {
            FirstName = string.Empty;
            LastName = string.Empty;
            Location = string.Empty;
            Gender = string.Empty;
            WeightUnit = string.Empty;
            HeightUnit = string.Empty;
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Location { get; set; }
        public int Age { get; set; }
        public string Gender { get; set; }
        public double Weight { get; set; }
        public string WeightUnit { get; set; }
        public double Height { get; set; }
        public string HeightUnit { get; set; }
        public OnBoardingProcessAboutWeight AboutWeight { get; set; }
        public OnBoardingProcessAcivityLevel AcivityLevel { get; set; }
    }
}
