using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using Privivan.Common.Paginate;

// A back end reads a paged GET query: a descending sort, one single value and one Between of two dates
var query = new PaginateQuery(0, 20,
    new List<SortParameter> { new SortParameter("Name", ListSortDirection.Descending) },
    new List<Field>
    {
        new Field("Price", Condition.Equal, 19.99m),
        new Field("CreatedAt", Condition.Between, new[] { new DateTime(2026, 1, 1), new DateTime(2026, 12, 31, 23, 59, 59) })
    });

var price = query.Fields[0];
Console.WriteLine($"{price.PropertyName} {price.Condition}: {price.Value} -> {price.ToDecimal()}");
var created = query.Fields[1];
// Between dates travel as a JSON array of yyyyMMddHHmmss strings
Console.WriteLine($"{created.PropertyName} {created.Condition}: {created.Value} -> {string.Join(" .. ", created.ToDateTimeArray())}");
Console.WriteLine($"Sort: {query.SortParameters[0]}");

// ...and sends back one page of the items
var response = new PaginatedResponse<string>(new[] { "Zoe", "Adam" }, 42);
// The second argument, 42, goes to TotalItems apart from the two items in Datas
Console.WriteLine(JsonSerializer.Serialize(response));
