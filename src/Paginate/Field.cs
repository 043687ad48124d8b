using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace Privivan.Common.Paginate
{
    /// <summary>
    /// The Fields is the interpretation for the the filter in the query with REST GET API.
    /// </summary>
    public class Field
    {
        /// <summary>
        /// The DateTime Format expected for the <see cref="Field"/> object
        /// </summary>
        public const string DateTimeFormat = "yyyyMMddHHmmss";

        public string PropertyName { get; set; }
        public Condition Condition { get; set; }
        /// <summary>
        /// Backing field for Value. The setter below turns null into an empty string, so Value is
        /// never null and the StartsWith calls in this class never see null.
        /// </summary>
        private string _value;
        public string Value { get { return _value; } set { if (value == null) { _value = string.Empty; } else { _value = value; } } }
        public Operator Operator { get; set; }
        /// <summary>
        /// Add a prefered format in the case of multiple format for date time or additional format information (comma-separated) for <see cref="string"/>
        /// </summary>
        public string PreferedFormat { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Field()
        {

        }

        /// <summary>
        /// Create a new field instance with the specified string value
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, string value, Operator @operator = Operator.And, string preferedFormat = null)
        {
            // Value is assigned through its setter, so a null value argument is stored as an empty
            // string.
            PropertyName = propertyName;
            Condition = condition;
            Value = value;
            Operator = @operator;
            PreferedFormat = preferedFormat;
        }

        /// <summary>
        /// Create a new field instance with the specified DateTime object. The DateTime formatting is based on <see cref="Field"/>.DateTimeFormat
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, DateTime value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, DateTimeToString(value), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified double value
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, double value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, DoubleToString(value), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified decimal value
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, decimal value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, DecimalToString(value), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified integer value
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, int value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, value.ToString(), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified string values.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, string[] value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, ArrayToString(value, preferedFormat, string.Empty), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified DateTime values. The DateTime formatting is based on <see cref="Field"/>.DateTimeFormat
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, DateTime[] value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, ArrayToString(value, preferedFormat, string.Empty), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified decimal values.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, decimal[] value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, ArrayToString(value, preferedFormat, string.Empty), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified double values.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, double[] value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, ArrayToString(value, preferedFormat, string.Empty), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Create a new field instance with the specified integer values.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        /// <param name="operator"></param>
        /// <param name="preferedFormat"></param>
        public Field(string propertyName, Condition condition, int[] value, Operator @operator = Operator.And, string preferedFormat = null) : this(propertyName, condition, ArrayToString(value, preferedFormat, string.Empty), @operator, preferedFormat)
        {

        }

        /// <summary>
        /// Convert Field back to Value of type DateTime. The Field Value should be string formatted based on the standard of <see cref="Field"/>.DateTimeFormat
        /// </summary>
        /// <returns></returns>
        public DateTime? ToDateTime()
            => DateTime.TryParseExact(Value, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var val) ? val : null;

        /// <summary>
        /// Convert Field back to Value of type integer
        /// </summary>
        /// <returns></returns>
        public int? ToInt()
            => int.TryParse(Value, out var val) ? val : null;

        /// <summary>
        /// Convert Field back to Value of type decimal
        /// </summary>
        /// <returns></returns>
        public decimal? ToDecimal()
            => decimal.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var val) ? val : null;

        /// <summary>
        /// Convert Field back to value of type double
        /// </summary>
        /// <returns></returns>
        public double? ToDouble()
            => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var val) ? val : null;

        /// <summary>
        /// Convert Field back to value of type string array
        /// </summary>
        /// <returns></returns>
        public string[] ToStringArray()
            => ToArray<string>(value => (true, value));

        /// <summary>
        /// Convert Field back to value of type array of DateTime. The DateTime values for the Field should be string formatted based on the standard of <see cref="Field"/>.DateTimeFormat
        /// </summary>
        /// <returns></returns>
        public DateTime[] ToDateTimeArray()
            => ToArray<DateTime>(value => DateTime.TryParseExact(value, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var val) ? (true, val) : (false, default));

        /// <summary>
        /// Convert Field back to value of type integer array
        /// </summary>
        /// <returns></returns>
        public int[] ToIntArray()
            => ToArray(value => int.TryParse(value, out var val) ? (true, val) : (false, 0));

        /// <summary>
        /// Convert Field back to value of type decimal array.
        /// </summary>
        /// <returns></returns>
        public decimal[] ToDecimalArray()
            => ToArray(value => decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var val) ? (true, val) : (false, decimal.Zero));

        /// <summary>
        /// Convert Field back to value of type double array
        /// </summary>
        /// <returns></returns>
        public double[] ToDoubleArray()
            => ToArray(value => double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var val) ? (true, val) : (false, 0));

        /// <summary>
        /// Convert an array typed value to a .NET array object.
        /// The Field value should be a valid JSON Array.
        /// A valid Between condition should have an array of 2 values e.g. ["10", "30"]
        /// This also converts Between Value to Array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="projection"></param>
        /// <returns></returns>
        private T[] ToArray<T>(Func<string, (bool valid, T value)> projection)
        {
            // Only text wrapped in square brackets is treated as an array. Plain text such as "10"
            // returns null instead of throwing.
            if (!Value.StartsWith('[') || !Value.EndsWith(']')) return null;

            string[] values;
            try
            {
                // Malformed JSON makes Parse throw JsonException, which is caught and turned into
                // a null result.
                using var document = JsonDocument.Parse(Value);
                // String elements are unwrapped, and other elements keep their raw JSON text. So
                // [10, 30] and ["10", "30"] both give "10" and "30", while a JSON null gives the
                // text "null", which the numeric projections reject.
                values = document.RootElement.EnumerateArray().Select(item => item.ValueKind == JsonValueKind.String ? item.GetString() : item.GetRawText()).ToArray();
            }
            catch (JsonException)
            {
                return null;
            }
            // All or nothing: one element that fails its projection makes the whole result null
            // rather than a partial array.
            var arr = new T[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                var (valid, value) = projection(values[i]);
                if (!valid)
                {
                    return null;
                }
                arr[i] = value;
            }
            return arr;
        }

        /// <summary>
        /// Set the Value as string for the Field Value property.
        /// </summary>
        /// <param name="value"></param>
        public void SetString(string value)
            => Value = value;

        /// <summary>
        /// Set the Value as string of the DateTime Object value. DateTime value will use <see cref="Field"/>.DateTimeFormat
        /// </summary>
        /// <param name="value"></param>
        public void SetDateTime(DateTime value)
            => Value = DateTimeToString(value);

        /// <summary>
        /// Set the Value as string of an integer object value.
        /// </summary>
        /// <param name="value"></param>
        public void SetInt(int value)
            => Value = value.ToString();

        /// <summary>
        /// Set the Value as string of a decimal value
        /// </summary>
        /// <param name="value"></param>
        public void SetDecimal(decimal value)
            => Value = DecimalToString(value);

        /// <summary>
        /// Set the Value as string of a double value
        /// </summary>
        /// <param name="value"></param>
        public void SetDouble(double value)
            => Value = DoubleToString(value);

        /// <summary>
        /// Set the Value as an array of string.
        /// In normal use as GET REST API queries, this should be URL-encoded.
        /// </summary>
        /// <param name="value"></param>
        public void SetStringArray(string[] value)
            => Value = ArrayToString(value, PreferedFormat, Value);

        /// <summary>
        /// Set the Value as an multiple dates. Dates are encoded into <see cref="DateTimeFormat"/> format
        /// </summary>
        /// <param name="value"></param>
        public void SetDateTimeArray(DateTime[] value)
            => Value = ArrayToString(value, PreferedFormat, Value);

        /// <summary>
        /// Set the Value as an array of integers.
        /// </summary>
        /// <param name="value"></param>
        public void SetIntArray(int[] value)
            => Value = ArrayToString(value, PreferedFormat, Value);

        /// <summary>
        /// Set the Value as an array of decimal.
        /// </summary>
        /// <param name="value"></param>
        public void SetDecimalArray(decimal[] value)
            => Value = ArrayToString(value, PreferedFormat, Value);

        /// <summary>
        /// Set the Value as an array of double.
        /// </summary>
        /// <param name="value"></param>
        public void SetDoubleArray(double[] value)
            => Value = ArrayToString(value, PreferedFormat, Value);

        /// <summary>
        /// Each call builds new options, with a converter bound to the given preferred format.
        /// </summary>
        internal static JsonSerializerOptions ArraySerializerOptions(string preferedFormat)
            => new JsonSerializerOptions { PropertyNameCaseInsensitive = true, WriteIndented = false, Converters = { new BetweenArrayJsonConverter(preferedFormat) } };

        /// <summary>
        /// Produces 14 digits, year through second, with no separators. ToDateTime parses the same
        /// fixed format back.
        /// </summary>
        private static string DateTimeToString(DateTime value)
            => value.ToString(DateTimeFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// Uses the invariant culture, so 1234.5 becomes "1234.5" and never "1234,5". This matches
        /// the invariant parsing in ToDecimal.
        /// </summary>
        private static string DecimalToString(decimal value)
            => value.ToString(CultureInfo.InvariantCulture);

        private static string DoubleToString(double value)
            => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// A null array leaves fallbackValue in place. The constructors pass an empty string, while
        /// the setters pass the current Value, so setting a null array keeps the existing Value.
        /// Otherwise the converter writes each element as a string, for example int[] { 10, 30 }
        /// becomes ["10","30"].
        /// </summary>
        private static string ArrayToString<T>(T[] value, string preferedFormat, string fallbackValue)
            => value == null
            ? fallbackValue
            : JsonSerializer.Serialize(value, ArraySerializerOptions(preferedFormat));

        /// <summary>
        /// Check if the Field Value has Json Object (array value, Between values)
        /// </summary>
        /// <returns></returns>
        public bool HasJsonValue()
            => Value.StartsWith("[") || Value.StartsWith("{");
    }
}
