/*
 * Exposes the level editor's two-dimensional cell grid, with lookups by coordinates, by
 * neighbouring edge, and by item id for both items and edges.
 */
using Scenes.Match3.Fields;
using System.Collections.Generic;
using DrareRen.Match3;

namespace LevelEditor.FieldArea
{
	public interface IField
	{
		Cell[,] Cells { get; }
		void UpdateFieldSize();
		List<Item> GetAllItemsOfType(Scenes.Match3.Items.ItemId itemId);
		List<Item> GetAllEdgesOfType(Scenes.Match3.Items.ItemId itemId);
		Cell GetAdjacentCell(Cell cell, EdgeType edgeType);
		List<Cell> GetAdjacentCells(Cell cell);
		Cell GetCell(Coords coords);
	}
}
