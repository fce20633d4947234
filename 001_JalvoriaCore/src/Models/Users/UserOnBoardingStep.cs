namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Returned by UserService.GetOnBoardingUncompletedSteps, which nothing in the app calls; no member is read.
    /// </summary>
    public class UserOnBoardingStep
    {
    }
}
