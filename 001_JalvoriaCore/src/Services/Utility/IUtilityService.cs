/*
 * Declares utility service calls for sending feedback, pinging, and checking API status.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Utility;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Utility
{
    public interface IUtilityService : IBaseService
    {
        Task<SuccessStatus> SendFeedback(Feedback feedback);       
        Task<Ping> Ping();
        Task<APIStatus> CheckApiStatus();
        
    }
}
