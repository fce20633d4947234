/*
 * Carries mutable error and pagination state through plain get/set properties that any caller may
 * overwrite.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services
{
    public class BaseService : IBaseService
    {
        private bool _hasError;
        /// <summary>
        /// Starts non-null so Error can be read before anything assigns it, while PaginationInfo
        /// has no default and starts null.
        /// </summary>
        private CustomError _error = new CustomError();

        public bool HasError { get { return _hasError; }  set { _hasError = value; } }
        public bool HasPagination { get; set; }
        public CustomError Error { get { return _error; }  set { _error = value; } }
        public Pagination PaginationInfo { get; set; }
    }
}
