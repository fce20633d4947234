/*
 * Observation list and delete contract. GetCustomUserObservations returns a keyword-filtered page,
 * chosen by pageNumber and pageSize, as CustomDataType1 rows. DeleteObservation removes one record
 * by string id, and errors and paging come through IBaseService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Observation
{
    public interface IObservationService : IBaseService
    {
        /// <summary>
        /// Custom Data Type - for observation core that are sent
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<IEnumerable<CustomDataType1>> GetCustomUserObservations(string keywords, int pageNumber, int pageSize);


        /// <summary>
        /// Delete Observation By Id
        /// </summary>
        /// <param name="observationId"></param>
        /// <returns></returns>
        Task DeleteObservation(string observationId);
    }
}
