/*
 * Checks how a Field stores its value as a single string and reads it back. Single values become
 * plain text, with dates written as a fourteen-digit stamp, and arrays become a JSON array of such
 * strings. Each test sets a value through the constructor or a Set method, asserts the raw Value
 * text, then reads it back through the matching To method. Text that does not parse reads back as
 * null rather than throwing, and null input still leaves a usable Value.
 */
using System;
using Privivan.Common.Paginate;
using Xunit;

namespace Privivan.Common.Tests
{
    public class FieldTests
    {
        [Fact]
        public void SingleValuesAreStoredAsInvariantStringsAndReadBack()
        {
            var date = new DateTime(2026, 3, 4, 5, 6, 7);
            var field = new Field("CreatedAt", Condition.Equal, date);
            // The date 2026-03-04 05:06:07 becomes "20260304050607": four digits of year, then two
            // each for month, day, hour, minute and second, with no separators.
            Assert.Equal("20260304050607", field.Value);
            Assert.Equal(date, field.ToDateTime());

            field.SetDecimal(1234.5678m);
            Assert.Equal("1234.5678", field.Value);
            Assert.Equal(1234.5678m, field.ToDecimal());

            field.SetDouble(0.25);
            Assert.Equal("0.25", field.Value);
            Assert.Equal(0.25, field.ToDouble());

            field.SetInt(-42);
            Assert.Equal("-42", field.Value);
            Assert.Equal(-42, field.ToInt());

            field.SetDateTime(date);
            Assert.Equal(date, field.ToDateTime());
            field.SetString("Zoe");
            Assert.Equal("Zoe", field.Value);
            // A plain string that is not a JSON array, so HasJsonValue is false here, while the
            // array values in the next test make it true.
            Assert.False(field.HasJsonValue());
        }

        [Fact]
        public void ArrayValuesAreStoredAsJsonStringArraysAndReadBack()
        {
            var field = new Field("Price", Condition.Between, new[] { 9.99m, 19.5m });
            // Each decimal is turned into a string before JSON encoding, so the array holds quoted
            // "9.99" and "19.5" rather than JSON numbers.
            Assert.Equal("[\"9.99\",\"19.5\"]", field.Value);
            Assert.True(field.HasJsonValue());
            Assert.Equal(new[] { 9.99m, 19.5m }, field.ToDecimalArray());

            var dates = new[] { new DateTime(2026, 1, 1), new DateTime(2026, 12, 31, 23, 59, 59) };
            field.SetDateTimeArray(dates);
            Assert.Equal("[\"20260101000000\",\"20261231235959\"]", field.Value);
            Assert.Equal(dates, field.ToDateTimeArray());

            field.SetIntArray(new[] { 10, 30 });
            Assert.Equal(new[] { 10, 30 }, field.ToIntArray());
            field.SetDoubleArray(new[] { 0.5, 1.5 });
            Assert.Equal(new[] { 0.5, 1.5 }, field.ToDoubleArray());
            field.SetStringArray(new[] { "a", "b" });
            Assert.Equal(new[] { "a", "b" }, field.ToStringArray());
            // Commas, escaped quotes and non-ASCII characters inside items must survive the round
            // trip, so items are not split on commas.
            field.SetStringArray(new[] { "a,b", "say \"hi\" é<" });
            Assert.Equal(new[] { "a,b", "say \"hi\" é<" }, field.ToStringArray());
            field.SetStringArray(new[] { null, "a" });
            // A null item is kept as a JSON null, not turned into an empty string.
            Assert.Equal("[null,\"a\"]", field.Value);
        }

        [Fact]
        public void ValuesThatDoNotParseGiveNull()
        {
            var field = new Field("Name", Condition.Equal, "abc");
            Assert.Null(field.ToInt());
            Assert.Null(field.ToDecimal());
            Assert.Null(field.ToDouble());
            Assert.Null(field.ToDateTime());
            Assert.Null(field.ToIntArray());

            // The single item "x" fails to parse, which makes every typed array read return null
            // rather than a partial array.
            field.SetString("[\"1\",\"x\"]");
            Assert.Null(field.ToIntArray());
            Assert.Null(field.ToDecimalArray());
            Assert.Null(field.ToDoubleArray());
            Assert.Null(field.ToDateTimeArray());
        }

        [Fact]
        public void NullValuesKeepAUsableValue()
        {
            var field = new Field("Name", Condition.Equal, (string)null);
            // A null string is stored as an empty Value.
            Assert.Equal(string.Empty, field.Value);

            field.SetIntArray(new[] { 1, 2 });
            // Passing null leaves the earlier array value in place.
            field.SetIntArray(null);
            Assert.Equal("[\"1\",\"2\"]", field.Value);
        }
    }
}
