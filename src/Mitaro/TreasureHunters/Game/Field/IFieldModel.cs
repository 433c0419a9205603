/*
 * Describes the game board: a two-dimensional Cell grid plus the drop generators, generator bases
 * and spinner groups placed on it. Items sit in a cell under one of three ItemCategory roles, main
 * item, blocker or substrate; typed lookups filter by ItemType and category or by generator type,
 * and Add, Move and Remove members change what cells hold. Damage members take coordinates or an
 * item and, for direct damage, the DestroyGroupType of the explosion. Coordinate checks and two
 * GetCell overloads let callers validate and address cells by index pair or ItemCoords.
 */
using System.Collections.Generic;
using Game.Damage;

namespace Game.Field
{
    public enum ItemCategory
    {
        Main,
        Blocker,
        Substrate,
    }

    public interface IFieldModel
    {
        Cell[,] Cells { get; }

        List<BaseDropGenerator> DropGenerators { get; }

        List<BaseGeneratorBase> GeneratorBases { get; }

        List<SpinnerGroup> Spinners { get; }

        List<T> GetAllBlockers<T>(ItemType itemType) where T : BaseItem;

        List<T> GetAllMainItems<T>(ItemType itemType) where T : BaseItem;

        List<T> GetAllSubstrates<T>(ItemType itemType) where T : BaseItem;

        /// <summary>
        /// Generic over T : BaseItem, so the returned list is typed to the caller's item class;
        /// GetAllBlockers, GetAllMainItems and GetAllSubstrates each fix one category.
        /// </summary>
        List<T> GetAllItems<T>(ItemType itemType, ItemCategory category) where T : BaseItem;

        List<T> GetAllGenerators<T>(GeneratorType generatorType) where T : BaseGenerator;

        /// <summary>
        /// Returns a single T, unlike the other lookups, which return lists.
        /// </summary>
        T GetGeneratorBase<T>(GeneratorType generatorType) where T : BaseGeneratorBase;

        List<T> GetAllDropGenerators<T>(DropGeneratorType dropGeneratorType) where T : BaseDropGenerator;

        bool IsOnTop(BaseItem item);

        void RemoveItem(BaseItem item);

        void Damage(ItemCoords coords, DestroyGroupType destroyGroupType);

        void DamageAsNear(ItemCoords coords);

        void DamageBackItem(BaseItem item);

        bool IsCorrectCoords(int i, int j);

        bool IsCorrectCoord(int coord);

        void AddAsItem(BaseItem item, ItemCoords coords);

        void AddAsSubstrate(BaseItem item, ItemCoords coords);

        void AddAsBlocker(BaseItem item, ItemCoords coords);

        void MoveBlocker(BaseItem item, ItemCoords to);

        Cell GetCell(int i, int j);

        Cell GetCell(ItemCoords coords);

        /// <summary>
        /// Линия по вертикали.
        /// </summary>
        List<BaseItem> GetVerticalLine(BaseItem item);

        /// <summary>
        /// Линия по горизонтали.
        /// </summary>
        List<BaseItem> GetHorizontalLine(BaseItem item);

        /// <summary>
        /// Ромб согласно механике Treasure.
        /// </summary>
        List<BaseItem> GetRhombus(BaseItem item);
    }
}
