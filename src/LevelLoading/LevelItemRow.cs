/*
 * Wraps a cell array so a row indexes directly; the indexer reads and writes Items with array
 * bounds.
 */
using System;

namespace LevelLoading
{
    /// <summary>
    /// Строка ячеек карты.
    /// </summary>
    [Serializable]
    public class LevelItemRow
    {
        public LevelItem[] Items;

        public LevelItem this[int index]
        {
            get { return Items[index]; }
            set { Items[index] = value; }
        }
    }
}
