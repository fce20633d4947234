/*
 * Family-history list and delete contract. The list returns a keyword-filtered page, chosen by
 * pageNumber and pageSize, as CustomDataType1 rows. Delete removes one entry by string id, and
 * errors are reported through the IBaseService state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.FamilyHistory
{
    public interface IFamilyHistoryService : IBaseService
    {
        /// <summary>
        /// Custom Data Type - for familyhistory core that are sent
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<CustomDataType1>> GetCustomUserFamilyHistory(string keywords, int pageNumber, int pageSize);


        /// <summary>
        /// Delete FamilyHistory By Id
        /// </summary>
        /// <param name="familyHistoryId"></param>
        /// <returns></returns>
        Task DeleteFamilyHistory(string familyHistoryId);
    }
}
