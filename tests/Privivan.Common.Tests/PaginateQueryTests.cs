/*
 * Checks the text form of a sort parameter and that a PaginateQuery and a PaginatedResponse keep
 * their data through System.Text.Json.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Text.Json;
using Privivan.Common.Paginate;
using Xunit;

namespace Privivan.Common.Tests
{
    public class PaginateQueryTests
    {
        [Fact]
        public void SortParameterPrefixesDescendingWithMinus()
        {
            // Descending sorts get a leading minus; ascending ones are just the property name.
            Assert.Equal("-Name", new SortParameter("Name", ListSortDirection.Descending).ToString());
            Assert.Equal("Name", new SortParameter("Name", ListSortDirection.Ascending).ToString());
        }

        [Fact]
        public void QueryAndResponseTravelAsJson()
        {
            var query = new PaginateQuery(20, 10,
                new List<SortParameter> { new SortParameter("Name", ListSortDirection.Descending) },
                new List<Field> { new Field("Age", Condition.Between, new[] { 18, 65 }, Operator.Or) });

            // A full serialize and deserialize cycle, after which paging, sort, condition,
            // operator and the array value must all come back unchanged.
            var read = JsonSerializer.Deserialize<PaginateQuery>(JsonSerializer.Serialize(query));

            Assert.Equal(20, read.StartIndex);
            Assert.Equal(10, read.PageSize);
            // The read-back sort still renders "-Name", so its descending direction survives JSON.
            Assert.Equal("-Name", read.SortParameters[0].ToString());
            Assert.Equal(Condition.Between, read.Fields[0].Condition);
            Assert.Equal(Operator.Or, read.Fields[0].Operator);
            Assert.Equal(new[] { 18, 65 }, read.Fields[0].ToIntArray());

            var expressions = new List<Expression<Func<object, bool>>> { item => item != null };
            // The copy constructor passes on the same expression list instance, not a copy of it.
            Assert.Same(expressions, new PaginateQuery(new PaginateQuery(0, 10, null, expressions)).FieldsExpression);

            var response = new PaginatedResponse<string>(new[] { "Zoe" }, 42);
            // The response writes TotalItems before Datas, under their declared names.
            Assert.Equal("{\"TotalItems\":42,\"Datas\":[\"Zoe\"]}", JsonSerializer.Serialize(response));
        }
    }
}
