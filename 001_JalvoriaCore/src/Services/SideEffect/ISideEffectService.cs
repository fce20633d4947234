/*
 * Declares side-effect service calls: a paged keyword search of custom user side effects, deletion
 * by id, and a date-bounded lookup per user medicine.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.SideEffect
{
    public interface ISideEffectService : IBaseService
    {
        //Side Effect
        Task<IEnumerable<CustomDataType1>> GetCustomUserSideEffects(string keywords, int pageNumber, int pageSize);
        Task DeleteSideEffect(string sideEffectId);
        /// <summary>
        /// Both date bounds are optional and default to null.
        /// </summary>
        Task<List<UserSideEffect>> GetSideEffects(string userMedicineId, DateTime? fromDate = null, DateTime? toDate = null);
    }
}
