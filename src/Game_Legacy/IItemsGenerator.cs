/*
 * GenerateItems returns a bool; OnItemGenerated is a settable BaseItem callback, and column
 * heights can be reset.
 */
using System;

namespace Game_Legacy
{
    public interface IItemsGenerator
    {
        Action<BaseItem> OnItemGenerated { get; set; }

        bool GenerateItems();
        void ResetColumnHeights();
    }
}
