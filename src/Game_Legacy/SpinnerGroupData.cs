/*
 * Serializable spinner group settings: direction, size, row and column, read from JSON by key.
 */
using System;

namespace Game_Legacy
{
    [Serializable]
    public class SpinnerGroupData
    {
        #region Constants

        private const string CLOCKWISE_KEY = "clockwise";
        private const string SIZE_KEY = "size";
        private const string ROW_KEY = "row";
        private const string COL_KEY = "col";

        #endregion

        #region Public variables

        /// <summary>
        /// Public fields so they serialize with the class; the JSON constructor overwrites each
        /// default.
        /// </summary>
        public bool Clockwise = false;
        public int Size = 0;
        public int Row = 0;
        public int Col = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads clockwise as a boolean, and size, row and col as integers, through the JSON
        /// helpers.
        /// </summary>
        public SpinnerGroupData(JsonObject.JSON json)
        {
            Clockwise = json.ToBoolean(CLOCKWISE_KEY);
            Size = json.ToInt(SIZE_KEY);
            Row = json.ToInt(ROW_KEY);
            Col = json.ToInt(COL_KEY);
        }

        #endregion
    }
}
