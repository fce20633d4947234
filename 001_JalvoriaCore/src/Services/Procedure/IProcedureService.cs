/*
 * Declares the service contract for searching a user's procedures page by page and deleting one by
 * id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Procedure
{
    public interface IProcedureService : IBaseService
    {
        //Procedure
        Task<IEnumerable<CustomDataType1>> GetCustomUserProcedures(string keywords, int pageNumber, int pageSize);
        Task DeleteProcedure(string procedureId);
    }
}
