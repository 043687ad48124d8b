using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Privivan.Common.Paginate
{
    /// <summary>
    /// Paginate query class used to request items with Sorts and Filter using Expression. 
    /// </summary>
    public class PaginateQuery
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
        /// Filter Fields for the query. Depends of the implementation of the API.
        /// </summary>
        public List<Field> Fields { get; set; }
        /// <summary>
        /// Filter Expressions for the query.
        /// </summary>
        public List<Expression<Func<object, bool>>> FieldsExpression { get; set; }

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
        /// <param name="fieldsExpression"></param>
        public PaginateQuery(int startIndex, int pageSize, List<SortParameter> sortParameters, List<Expression<Func<object, bool>>> fieldsExpression)
        {
            // Only FieldsExpression is set here; Fields stays null.
            FieldsExpression = fieldsExpression;
            StartIndex = startIndex;
            PageSize = pageSize;
            SortParameters = sortParameters;
        }

        /// <summary>
        /// Create a new query with the specified Fields (Filter properties list)
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="sortParameters"></param>
        /// <param name="fields"></param>
        public PaginateQuery(int startIndex, int pageSize, List<SortParameter> sortParameters, List<Field> fields)
        {
            // Only Fields is set here; FieldsExpression stays null. Callers should expect either
            // one of the two filter lists to be null.
            Fields = fields;
            StartIndex = startIndex;
            PageSize = pageSize;
            SortParameters = sortParameters;
        }

        /// <summary>
        /// Create a base copy from another query
        /// </summary>
        /// <param name="query"></param>
        public PaginateQuery(PaginateQuery query)
        {
            // A shallow copy: Fields, FieldsExpression and SortParameters refer to the same lists
            // as the source, so changes to a list show up in both queries.
            Fields = query.Fields;
            FieldsExpression = query.FieldsExpression;
            StartIndex = query.StartIndex;
            PageSize = query.PageSize;
            SortParameters = query.SortParameters;
        }
    }
}
