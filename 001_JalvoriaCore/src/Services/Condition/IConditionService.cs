/*
 * Condition contract: a paged keyword list of CustomDataType1 rows, a DataItem list of master
 * data, and deletion by string id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Condition
{
    public interface IConditionService : IBaseService
    {
        /// <summary>
        /// pageSize is optional here and defaults to 20, unlike the sibling list methods, which
        /// require it.
        /// </summary>
        Task<IEnumerable<CustomDataType1>> GetCustomUserCondition(string keywords, int pageNumber, int pageSize = GlobalSetting.PaginationSize);

        /// <summary>
        /// Get Public Data (Master Data)
        /// </summary>
        /// <returns></returns>
        Task<List<DataItem>> GetUserCondition();

        /// <summary>
        /// Delete Condition By Id
        /// </summary>
        /// <param name="conditionId"></param>
        /// <returns></returns>
        Task DeleteCondition(string conditionId);
    }
}
