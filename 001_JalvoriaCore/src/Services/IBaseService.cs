/*
 * Error and pagination state that every extending service exposes as settable flag-and-value
 * pairs.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services
{
    public interface IBaseService
    {
        bool HasError { get; set; }
        CustomError Error { get; set; }
        bool HasPagination { get; set; }
        Pagination PaginationInfo { get; set; }
    }
}
