/*
 * File-vault list and delete contract. The list returns a keyword-filtered page of stored files as
 * CustomDataType1 rows, selected by pageNumber and pageSize. Delete removes one file by string id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.FileVault
{
    public interface IFileVaultService : IBaseService
    {
        /// <summary>
        /// Custom Data Type - for file vault list that is sent
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<CustomDataType1>> GetPagedCustomFilesList(string keywords, int pageNumber, int pageSize);

        /// <summary>
        /// Delete FileVault By Id
        /// </summary>
        /// <param name="fileVaultId"></param>
        /// <returns></returns>
        Task DeleteFileVault(string fileVaultId);
    }
}
