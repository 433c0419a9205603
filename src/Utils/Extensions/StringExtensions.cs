// The rewrite's string helpers (no file of the project held them), written from their callers: "{0}..."
// .FormatString(args), and the reading of a level item's text parameters: ToEnum<T>(), ToInt(), ToBool().
using System;
using System.Globalization;

namespace Utils.Extensions
{
    public static class StringExtensions
    {
        public static string FormatString(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// The member of T named by the text (as Enum.ToString wrote it); throws for any other text.
        /// </summary>
        public static T ToEnum<T>(this string value) where T : struct
        {
            return (T) Enum.Parse(typeof(T), value);
        }

        public static int ToInt(this string value)
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "True"/"False" as bool.ToString writes them (any case).
        /// </summary>
        public static bool ToBool(this string value)
        {
            return bool.Parse(value);
        }
    }
}
