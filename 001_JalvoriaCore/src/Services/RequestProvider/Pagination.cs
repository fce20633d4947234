namespace Jalvoria.Core.Services.RequestProvider
{
    /// <summary>
    /// Pagination class which contains fields for paging queries.
    /// </summary>
    public class Pagination
    {
        /// <summary>
        /// Record number field.
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// Page number where client currently is.
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// The quantity of records that backend should return for client.
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// How many pages that the client can access
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Pagination()
        {
            RecordCount = 0;
            PageNumber = 0;
            PageSize = 10;
            PageCount = 0;
        }
    }
}
