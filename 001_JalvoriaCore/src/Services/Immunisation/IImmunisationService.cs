/*
 * Immunisation list and delete contract, shaped like the other record services.
 * GetCustomUserImmunisations returns the keyword-filtered page chosen by pageNumber and pageSize
 * as CustomDataType1 rows. DeleteImmunisation removes one record by string id, and failures and
 * paging metadata are read from the inherited IBaseService members.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Immunisation
{
    public interface IImmunisationService : IBaseService
    {
        /// <summary>
        /// Custom Data Type - for immunisations core that are sent
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<IEnumerable<CustomDataType1>> GetCustomUserImmunisations(string keywords, int pageNumber, int pageSize);

        /// <summary>
        /// Delete Immunisations By Id
        /// </summary>
        /// <param name="immunisationId"></param>
        /// <returns></returns>
        Task DeleteImmunisation(string immunisationId);
    }
}
