/*
 * Converts one-dimensional arrays of string, int, decimal, double or DateTime, nullable or not, to
 * and from JSON arrays of strings, so that Field can hold a between range as text. Reading fills a
 * two-slot array from the string tokens and parses each one through FromStringValue using the
 * format given at construction. Writing turns each element into an invariant-culture string
 * through ToStringEnumerable. Field.ArraySerializerOptions builds a new converter on each call,
 * passing its preferred format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Privivan.Common.Paginate
{
    internal class BetweenArrayJsonConverter : JsonConverter<Array>
    {
        /// <summary>
        /// Used only when reading DateTime items; when it is null, Field.DateTimeFormat applies.
        /// </summary>
        private readonly string _preferedFormat;

        public BetweenArrayJsonConverter(string preferedFormat)
        {
            _preferedFormat = preferedFormat;
        }

        /// <summary>
        /// Multi-dimensional arrays are refused because Read and Write handle a single index.
        /// </summary>
        public override bool CanConvert(Type typeToConvert)
            => typeToConvert.IsArray && typeToConvert.GetArrayRank() == 1;

        public override Array? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var itemType = typeToConvert.GetElementType();
            // Case for null type
            var originalItemType = itemType;
            // For Nullable<X>, parsing uses X, but the array keeps the nullable type, so an int?[]
            // still holds int? values.
            if (itemType.IsGenericType
                && typeof(Nullable<>).MakeGenericType(itemType.GetGenericArguments()[0]) == itemType)
            {
                itemType = itemType.GetGenericArguments()[0];
            }

            // The array always has length 2. If the JSON gives fewer strings, the missing slots
            // keep their default: null for nullable or string, 0 for int.
            var arr = Array.CreateInstance(originalItemType, 2);

            var i = 0;
            while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
            {
                // Only string tokens fill slots. Numbers, booleans and nulls are skipped without
                // error.
                if (reader.TokenType == JsonTokenType.String)
                {
                    // A third string token fails here, after two slots are filled.
                    if (i > 1)
                    {
                        throw new JsonException("Arrays used for between expression must have exactly two items.");
                    }

                    var stringValue = reader.GetString();
                    var val = FromStringValue(itemType, stringValue, _preferedFormat);
                    // A null result means a failed parse or an unsupported type, and either one
                    // stops the read.
                    if (val == null)
                    {
                        throw new JsonException($"Unable to parse string ({stringValue}) to the type '{itemType}'");
                    }
                    arr.SetValue(val, i++);
                }
            }
            return arr;
        }

        /// <summary>
        /// Returns a boxed value, or null on failure, so Read can test for success in one place.
        /// </summary>
        private static object? FromStringValue(Type targetType, string? value, string? format = null)
            => targetType switch
            {
                _ when targetType == typeof(string) => value,
                _ when targetType == typeof(decimal) => decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : null,
                _ when targetType == typeof(double) => double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : null,
                _ when targetType == typeof(int) => int.TryParse(value, out var result) ? result : null,
                _ when targetType == typeof(DateTime) => DateTime.TryParseExact(value, format ?? Field.DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : null,
                _ => null
            };

        public override void Write(Utf8JsonWriter writer, Array value, JsonSerializerOptions options)
        {
            if (value.Length == 0) return;
            var elementType = value.GetType().GetElementType();
            // Unwraps nullable so that int?[] and int[] choose the same branch below.
            elementType = Nullable.GetUnderlyingType(elementType) ?? elementType;

            writer.WriteStartArray();

            foreach (var item in ToStringEnumerable(elementType, value))
            {
                writer.WriteStringValue(item);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Each item is cast to its nullable form, so null entries become null strings. For
        /// example, decimal 1.50m is written as "1.50".
        /// </summary>
        private static IEnumerable<string> ToStringEnumerable(Type underlyingArrayType, Array array)
            => underlyingArrayType switch
            {
                _ when underlyingArrayType == typeof(string) => array as string[],
                _ when underlyingArrayType == typeof(decimal) => array.Cast<decimal?>().Select(s => s?.ToString(CultureInfo.InvariantCulture)),
                _ when underlyingArrayType == typeof(double) => array.Cast<double?>().Select(s => s?.ToString(CultureInfo.InvariantCulture)),
                _ when underlyingArrayType == typeof(int) => array.Cast<int?>().Select(s => s?.ToString(CultureInfo.InvariantCulture)),
                _ when underlyingArrayType == typeof(DateTime) => array.Cast<DateTime?>().Select(s => s?.ToString(Field.DateTimeFormat, CultureInfo.InvariantCulture)),
                _ => Array.Empty<string>()
            };
    }
}
