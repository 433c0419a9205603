// The rewrite's float helper (no file of the project held it), written from its callers, the level editor's fields,
// which show a fraction as a whole percent: (chance * 100f).RoundToInt().
using UnityEngine;

namespace Utils.Extensions
{
    public static class FloatExtensions
    {
        /// <summary>
        /// The nearest int, as Mathf.RoundToInt gives it.
        /// </summary>
        public static int RoundToInt(this float value)
        {
            return Mathf.RoundToInt(value);
        }
    }
}
