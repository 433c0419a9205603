/*
 * Serializable spinner group settings: the turning direction, the size and the anchor row and
 * column, read from a JSON object by key.
 */
using System;

namespace Game
{
    [Serializable]
    public class SpinnerGroupData
    {
        private const string CLOCKWISE_KEY = "clockwise";
        private const string SIZE_KEY = "size";
        private const string ROW_KEY = "row";
        private const string COL_KEY = "col";

        public bool Clockwise;
        public int Size;
        public int Row;
        public int Col;

        /// <summary>
        /// Each field is read through its matching key constant, so the constants must match the
        /// key names in the JSON.
        /// </summary>
        public SpinnerGroupData(JsonObject.JSON json)
        {
            Clockwise = json.ToBoolean(CLOCKWISE_KEY);
            Size = json.ToInt(SIZE_KEY);
            Row = json.ToInt(ROW_KEY);
            Col = json.ToInt(COL_KEY);
        }
    }
}
