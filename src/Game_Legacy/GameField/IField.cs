/*
 * Gives game logic access to the match-3 grid: a two-dimensional Cells array plus lists of drop
 * generators, generator bases and spinners. Items are fetched by id and layer through generic
 * getters returning lists of the requested subtype, added to a cell as main item, substrate,
 * blocker or edge, moved, removed, and damaged by coordinates or cell. IsCorrectCoords and
 * IsCorrectCoord validate positions separately from GetCell, and geometry helpers return the cells
 * of a column, a row or a rhombus around a position.
 */
using System.Collections.Generic;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;
using Game;
using Game.Field;

namespace Game_Legacy.GameField
{
    public interface IField
    {
        /// <summary>
        /// Indexed by the same int pair that IsCorrectCoords and GetCell(int, int) take.
        /// </summary>
        Cell[,] Cells { get; }
        List<BaseDropGenerator> DropGenerators { get; }
        List<BaseGeneratorBase> GeneratorBases { get; }
        List<SpinnerGroup> Spinners { get; }
        List<T> GetAllBlockers<T>(ItemId itemId) where T : BaseItem;
        
        List<T> GetAllMainItems<T>(ItemId itemId) where T : BaseItem;
        List<T> GetAllSubstrates<T>(ItemId itemId) where T : BaseItem;
        /// <summary>
        /// General form of the three getters above, with the layer picked by ItemCategory.
        /// </summary>
        List<T> GetAllItems<T>(ItemId itemId, ItemCategory category) where T : BaseItem;
        List<T> GetAllGenerators<T>(GeneratorType generatorType) where T : BaseGenerator;
        T GetGeneratorBase<T>(GeneratorType generatorType) where T : BaseGeneratorBase;
        List<T> GetAllDropGenerators<T>(DropGeneratorType dropGeneratorType) where T : BaseDropGenerator;
    
        bool IsOnTop(BaseItem item);
        void RemoveItem(BaseItem item);

        /// <summary>
        /// Damage has two overloads: this one by Coords, and one further down by Cell; both take a
        /// DestroyGroupType.
        /// </summary>
        void Damage(Coords coords, Damage.DestroyGroupType destroyGroupType);
        void DamageAsNear(Coords coords);
        void DamageAllExceptItem(Coords coords);

        /// <summary>
        /// IsCorrectCoords checks a pair; IsCorrectCoord checks one coordinate on its own.
        /// </summary>
        bool IsCorrectCoords(int i, int j);
        bool IsCorrectCoord(int coord);
        void AddAsItem(BaseItem item, Coords coords);
        void AddAsSubstrate(BaseItem item, Coords coords);
        void AddAsBlocker(BaseItem item, Coords coords);
        /// <summary>
        /// addAdjacent is true when omitted.
        /// </summary>
        void AddAsEdge(BaseEdge item, Coords coords, EdgeType edgeType, bool addAdjacent = true);
        void MoveBlocker(BaseItem item, Coords to);
        Cell GetCell(int i, int j);
        Cell GetCell(Coords coords);
        List<Cell> GetVerticalLine(Coords item);
        List<Cell> GetHorizontalLine(Coords item);
        List<Cell> GetRhombus(Coords item);
        /// <summary>
        /// Edge checks come in two forms, for two items or for two coordinate pairs.
        /// </summary>
        bool ContainsEdgesBetweenItems(BaseItem firstItem, BaseItem secondItem);
        bool ContainsEdgesBetweenCoords(Coords firstCoords, Coords secondCoords);
        void Damage(Cell cell, Game_Legacy.Damage.DestroyGroupType groupType);
    }
}
