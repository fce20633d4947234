/*
 * Journal list and delete contract. The list call adds a JournalImportance filter beside keywords
 * and paging, and returns CustomDataType1 rows. DeleteJournal removes one entry by string id.
 * Because JournalImportance.None is 0, a default-initialised importance argument passes None.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Journal
{
    public interface IJournalService : IBaseService
    {
        /// <summary>
        /// Custom Data Type - for Journal core that are sent
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="importance">(JournalImportance #1/#2/#3) 0 none, 1 low, 2 medium, 3 high </param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        Task<IEnumerable<CustomDataType1>> GetCustomJournalList(string keywords, JournalImportance importance, int pageNumber, int pageSize);

        /// <summary>
        /// Delete Journal By Id
        /// </summary>
        /// <param name="journalId"></param>
        /// <returns></returns>
        Task DeleteJournal(string journalId);
    }
}
