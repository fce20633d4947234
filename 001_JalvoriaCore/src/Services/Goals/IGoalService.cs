/*
 * Declares the goal service contract, adding no members to IBaseService.
 */
namespace Jalvoria.Core.Services.Goals
{
    public interface IGoalService : IBaseService
    {
    }
}
