/*
 * Holds fixed clear-field prices for each section.
 */
using System.Collections.Generic;
using Windows.ClearField.Sections;

namespace Windows.ClearField
{
    public static class ClearFieldWindowConstants
    {
        #region PublicConstants

        /// <summary>
        /// Only Bomb and Owl have prices; indexing with any other SectionId throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<SectionId, int> Prices = new Dictionary<SectionId, int>
        {
            {SectionId.Bomb, 400},
            {SectionId.Owl, 600},
        };

        #endregion
    }
}
