/*
 * Allergy list and delete contract. GetCustomUserAllergies returns one keyword-filtered page,
 * chosen by pageNumber and pageSize, as generic CustomDataType1 rows. DeleteAllergy removes one
 * allergy by its string id. Errors and paging details come back through the inherited IBaseService
 * members.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Allergy
{
    public interface IAllergyService : IBaseService
    {
        /// <summary>
        /// Custom Data Type - for allergies core that are sent
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<IEnumerable<CustomDataType1>> GetCustomUserAllergies(string keywords, int pageNumber, int pageSize);

        /// <summary>
        /// Delete Allergies By Id
        /// </summary>
        /// <param name="allergyId"></param>
        /// <returns></returns>
        Task DeleteAllergy(string allergyId);
    }
}
