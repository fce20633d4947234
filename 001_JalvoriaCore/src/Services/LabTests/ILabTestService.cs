/*
 * Lab-test contract. It reads categories, lists the tests in one category either whole or as a
 * keyword-filtered page, and searches by keywords within a category. It also fetches one test by
 * id, posts a LabTestStatus update and returns a CountResult. Every call returns its data object
 * directly, and failures surface through the inherited IBaseService state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.Models.Trackers;

namespace Jalvoria.Core.Services.LabTests
{
    /// <summary>
    /// GetLabTestByCategory and GetLabTestsByCategory differ by one letter. The first takes only a
    /// category id; the second adds keywords, pageNumber and pageSize.
    /// </summary>
    public interface ILabTestService : IBaseService
    {
        /// <summary>
        /// Get LabTest Categories
        /// </summary>
        /// <returns></returns>
        Task<List<LabTestCategory>> GetLabTestCategory();

        /// <summary>
        /// Update LabTest
        /// </summary>
        /// <param name="labTestStatus"></param>
        /// <returns></returns>
        Task<SuccessStatus> UpdateLabTestStatus(LabTestStatus labTestStatus);

        /// <summary>
        /// Get LabTest By Category
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        Task<List<LabTest>> GetLabTestByCategory(string categoryId);

        /// <summary>
        /// Get LabTests By Name & Category
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="labTestCategoryId"></param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<List<LabTest>> GetLabTestsByCategory(string keywords, string labTestCategoryId, int pageNumber, int pageSize);

        /// <summary>
        /// Search lab test
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="labTestCategoryId"></param>
        /// <returns></returns>
        Task<List<LabTest>> SearchTracker(string keywords, string labTestCategoryId);

        /// <summary>
        /// Get LabTest By Id (POST - status)
        /// </summary>
        /// <param name="labTestId"></param>
        /// <returns></returns>
        Task<LabTest> GetLabTestById(string labTestId);

        /// <summary>
        /// Takes no category, keyword or paging argument, unlike every list call above it.
        /// </summary>
        Task<CountResult> GetLabTestCount();
    }
}
