/*
 * Medicine list and delete contract. GetCustomUserMedicines narrows a keyword search by a
 * HealthRecordRelatedTo value (None, Condition, Allergy or Other) and returns the requested page
 * as CustomDataType1 rows. DeleteMedicine removes one medicine by string id. Paging details and
 * errors come back through IBaseService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Medicine
{
    public interface IMedicineService : IBaseService
    {
        /// <summary>
        /// Custom Data Type - for Medicines core that are sent
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="relatedTo">type 1, type 2, type 0 (medicine, herbal, diet supplements)</param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<IEnumerable<CustomDataType1>> GetCustomUserMedicines(string keywords, HealthRecordRelatedTo relatedTo, int pageNumber, int pageSize);


        /// <summary>
        /// Delete Medicines By Id
        /// </summary>
        /// <param name="medicineId"></param>
        /// <returns></returns>
        Task DeleteMedicine(string medicineId);
    }
}
