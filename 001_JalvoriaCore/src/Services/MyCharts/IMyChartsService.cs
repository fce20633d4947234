/*
 * Single read returning the whole Category list in one call, with no paging or filter arguments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.MyCharts
{
    public interface IMyChartsService : IBaseService
    {
        /// <summary>
        /// Get Categories - Tracker categories
        /// </summary>
        /// <returns></returns>
        Task<List<Category>> GetCategories();
    }
}
