/*
 * Stores the injected request provider in its constructor but defines no other methods of its own.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.Goals
{
    public class GoalService : BaseService, IGoalService
    {
        private readonly IRequestProvider _requestProvider;

        public GoalService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }
    }
}
