using System.Collections.Generic;

namespace Privivan.Common.Paginate
{
    /// <summary>
    /// The paginated API response body for the Paginate query for any model (T)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PaginatedResponse<T>
    {
        /// <summary>
        /// The Total Items for the query (not only just for the paginated items results)
        /// </summary>
        public int TotalItems { get; set; }
        /// <summary>
        /// The Items collection based on the query paginated
        /// </summary>
        public IEnumerable<T> Datas { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PaginatedResponse()
        {
        }

        /// <summary>
        /// Constructor with default TotalItems and Items value to use in the PaginatedResponse object
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="totalItems"></param>
        public PaginatedResponse(IEnumerable<T> datas, int totalItems)
        {
            // Datas is stored as given, so a lazy sequence is only evaluated when enumerated.
            // TotalItems is the count for the whole query, not the length of Datas.
            Datas = datas;
            TotalItems = totalItems;
        }
    }
}
