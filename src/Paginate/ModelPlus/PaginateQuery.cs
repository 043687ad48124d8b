using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Privivan.Common.Paginate
{
    /// <summary>
    /// Paginate query class used to request items with Sorts and Filter using Expression
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PaginateQuery<T>
    {
        /// <summary>
        /// The default item count when unspecified
        /// </summary>
        public const int DefaultCount = 100;

        /// <summary>
        /// The Start Index position when paginating
        /// </summary>
        public int StartIndex { get; set; }
        /// <summary>
        /// The end Index position when paginating. Relative from the StartIndex.
        /// </summary>
        public int PageSize { get; set; } = DefaultCount;
        /// <summary>
        /// Sort parameters for the query
        /// </summary>
        public List<SortParameter> SortParameters { get; set; }
        /// <summary>
        /// Filter Expression for the query of Type T
        /// </summary>
        public Expression<Func<T, bool>> FilterExpression { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PaginateQuery()
        {

        }

        /// <summary>
        /// Create a new query.
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="sortParameters"></param>
        /// <param name="filterExpression"></param>
        public PaginateQuery(int startIndex, int pageSize, List<SortParameter> sortParameters, Expression<Func<T, bool>> filterExpression)
        {
            // Values are stored as given and not checked, so a zero or negative pageSize is kept.
            // The DefaultCount of 100 applies only through the parameterless constructor.
            FilterExpression = filterExpression;
            StartIndex = startIndex;
            PageSize = pageSize;
            SortParameters = sortParameters;
        }

        /// <summary>
        /// Create a base copy from another query
        /// </summary>
        /// <param name="query"></param>
        public PaginateQuery(PaginateQuery<T> query)
        {
            // A shallow copy: the filter expression and the SortParameters list are the same
            // instances as in the source query, so adding a sort to one query changes the other.
            FilterExpression = query.FilterExpression;
            StartIndex = query.StartIndex;
            PageSize = query.PageSize;
            SortParameters = query.SortParameters;
        }
    }
}
