// The rewrite's enum helper (no file of the project held it), written from its callers, which name sprites,
// animations and analytics values after enum members: value.FastToString().
using System;
using System.Collections.Concurrent;

namespace Utils.Extensions
{
    public static class EnumExtensions
    {
        private static readonly ConcurrentDictionary<Enum, string> Names = new ConcurrentDictionary<Enum, string>();

        /// <summary>
        /// The member's name, as ToString gives it, kept after the first call for each value.
        /// </summary>
        public static string FastToString(this Enum value)
        {
            return Names.GetOrAdd(value, enumValue => enumValue.ToString());
        }
    }
}
