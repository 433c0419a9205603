// Stand-in for the game's JSON library (class JSON in namespace JsonObject): a JSON object held as a
// Dictionary<string, object> (`fields`), with a real parser and serializer (JsonText.cs).
// Parsed values are: JSON for objects, List<object> for arrays, string, bool, null, and numbers as int (integers
// that fit), long (larger integers) or double (the rest). Serializing writes JSON objects, dictionaries and any
// other enumerable as arrays, numbers in invariant culture, and every other value (enums, DateTime, ...) as the
// string its ToString() gives, so an enum is written by name and a date in the current culture.
// Typed reads (ToInt, ToLong, ToFloat, ToBoolean, ToString, ToJSON, ToArray<T>) never throw: a missing key or
// null gives 0 / false / null; numbers stored as strings ("5") are parsed, ToInt truncates fractions,
// ToBoolean takes true, a non-zero number or "true"/"1"; ToString gives numbers in invariant culture and objects
// or arrays as JSON text; ToArray<T> converts each element the same way (null when the key holds no array).
// The server client (src/SelmeTo) imports the library as SelmeTo.JsonObject and hands its JSON objects to and from
// the rest of the game, so both names are one object model: SelmeTo.JsonObject.JSON holds it all and
// JsonObject.JSON, which the parser creates, derives from it (ToJSON gives the derived type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace SelmeTo.JsonObject
{
    public class JSON
    {
        public Dictionary<string, object> fields = new Dictionary<string, object>();

        public JSON()
        {
        }

        // Parses a JSON object; throws FormatException on malformed text and ArgumentNullException on null.
        public JSON(string text)
        {
            serialized = text;
        }

        public object this[string key]
        {
            get
            {
                object value;
                return fields.TryGetValue(key, out value) ? value : null;
            }
            set { fields[key] = value; }
        }

        public string serialized
        {
            get { return global::JsonObject.JsonText.Write(this); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                JSON parsed = global::JsonObject.JsonText.Parse(value) as JSON;
                if (parsed == null)
                {
                    throw new FormatException("JSON text is not an object: " + value);
                }
                fields = parsed.fields;
            }
        }

        public override string ToString()
        {
            return serialized;
        }

        public string ToString(string key)
        {
            return AsString(this[key]);
        }

        public int ToInt(string key)
        {
            return (int) AsLong(this[key]);
        }

        public long ToLong(string key)
        {
            return AsLong(this[key]);
        }

        public float ToFloat(string key)
        {
            return (float) AsDouble(this[key]);
        }

        public bool ToBoolean(string key)
        {
            return AsBool(this[key]);
        }

        public JSON ToJSON(string key)
        {
            return this[key] as JSON;
        }

        public T[] ToArray<T>(string key)
        {
            object value = this[key];
            IEnumerable items = value as IEnumerable;
            if (items == null || value is string || value is JSON)
            {
                return null;
            }
            var result = new List<T>();
            foreach (object item in items)
            {
                result.Add((T) Convert(item, typeof(T)));
            }
            return result.ToArray();
        }

        private static object Convert(object value, Type type)
        {
            if (typeof(JSON).IsAssignableFrom(type))
            {
                return type.IsInstanceOfType(value) ? value : null;
            }
            if (type == typeof(string))
            {
                return AsString(value);
            }
            if (type == typeof(int))
            {
                return (int) AsLong(value);
            }
            if (type == typeof(long))
            {
                return AsLong(value);
            }
            if (type == typeof(float))
            {
                return (float) AsDouble(value);
            }
            if (type == typeof(double))
            {
                return AsDouble(value);
            }
            if (type == typeof(bool))
            {
                return AsBool(value);
            }
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static string AsString(object value)
        {
            if (value == null || value is string)
            {
                return (string) value;
            }
            if (value is bool)
            {
                return (bool) value ? "true" : "false";
            }
            if (value is JSON || value is IEnumerable)
            {
                return global::JsonObject.JsonText.WriteValue(value);
            }
            if (value is float || value is double)
            {
                return ((IFormattable) value).ToString("R", CultureInfo.InvariantCulture);
            }
            var formattable = value as IFormattable;
            return formattable != null && !(value is Enum) && !(value is DateTime)
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : value.ToString();
        }

        private static long AsLong(object value)
        {
            if (value is int)
            {
                return (int) value;
            }
            if (value is long)
            {
                return (long) value;
            }
            long l;
            string s = value as string;
            if (s != null && long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
            {
                return l;
            }
            double d = AsDouble(value);
            return double.IsNaN(d) || double.IsInfinity(d) ? 0 : (long) d;
        }

        private static double AsDouble(object value)
        {
            if (value == null || value is JSON)
            {
                return 0;
            }
            if (value is bool)
            {
                return (bool) value ? 1 : 0;
            }
            string s = value as string;
            if (s != null)
            {
                double d;
                return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
            var convertible = value as IConvertible;
            if (convertible == null)
            {
                return 0;
            }
            try
            {
                return convertible.ToDouble(CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private static bool AsBool(object value)
        {
            if (value is bool)
            {
                return (bool) value;
            }
            string s = value as string;
            if (s != null)
            {
                s = s.Trim();
                return string.Equals(s, "true", StringComparison.OrdinalIgnoreCase) || s == "1";
            }
            return AsDouble(value) != 0;
        }
    }
}

namespace JsonObject
{
    public class JSON : SelmeTo.JsonObject.JSON
    {
        public JSON()
        {
        }

        public JSON(string text)
            : base(text)
        {
        }

        public new JSON ToJSON(string key)
        {
            return this[key] as JSON;
        }
    }
}
