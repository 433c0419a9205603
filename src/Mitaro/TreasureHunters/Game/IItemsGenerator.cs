/*
 * Generates board items, reporting each through OnItemGenerated; GenerateItems returns a bool.
 */
using System;

namespace Mitaro.TreasureHunters.Game
{
    public interface IItemsGenerator
    {
        Action<BaseItem> OnItemGenerated { get; set; }
        bool GenerateItems();
        void ResetColumnHeights();
    }
}
