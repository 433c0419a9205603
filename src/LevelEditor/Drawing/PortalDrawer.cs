/*
 * Places In and Out portals on cell edges and gives each one a numeric Id that is unique among
 * portals of the same type. An In portal goes on the cell's Bottom edge, and any other type on its
 * Top edge. Placement is refused with an error when the column below holds bugs, parrots or their
 * generators, and any other item on the target edge is replaced. Right clicks remove a portal only
 * where its edge matches the side for its type.
 */
using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.BaseParts;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
	public class PortalDrawer : BaseDrawer
	{
		private readonly FieldArea.IField _field;

		public PortalDrawer (FieldArea.IField field)
		{
			_field = field;
		} 
		
		public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, 
			EdgeType edgeType, FieldArea.Cell cell, Tools.Tool tool)
		{
			switch (mouseButtonType) {
			case MouseButtonType.Left:
				Left (cell, tool);
				break;
			
			case MouseButtonType.Right:
				Right (cell);
				break;
			}
			return _isUserChangedField;
		}

		void Left(FieldArea.Cell cell, Tools.Tool tool)
		{
			if (cell.IsHole ())
			{
				return;
			}

			PortalType portalType = tool.SubType.ToEnum<PortalType> ();

			// In maps to Bottom; every other PortalType maps to Top.
			EdgeType currentEdgeType = portalType == PortalType.In ? EdgeType.Bottom : EdgeType.Top;

			if (currentEdgeType == EdgeType.Top || currentEdgeType == EdgeType.Bottom)
			{
				if (IsUnderColumnContainsRisingMechanics (cell.Coords, currentEdgeType))
				{
					Messages.MessagesManager.ShowError ("В столбце снизу находится механика, которая не сможет пройти через ребро", 2f);
					return;
				}
			}

			// A portal of the same type already on this edge makes the click a no-op. Anything
			// else on the edge is removed so the new portal takes its place.
			FieldArea.Item edge = cell.GetEdge (currentEdgeType);
			if (edge != null)
			{
				if (edge.ItemModel.ItemId == ItemId.Portal && edge.ItemModel["PortalType"] == portalType.ToString ())
				{
					return;
				}

				cell.RemoveEdge (currentEdgeType, true);
			}

			// Ids are collected from every portal of the same type on the field, so an In portal
			// and an Out portal can both hold Id 1.
			List<FieldArea.Item> portalItems = _field.GetAllEdgesOfType (ItemId.Portal);
			List<FieldArea.Item> sameSubTypeItems = portalItems
				.Where (p => p.ItemModel["PortalType"] == portalType.ToString ())
				.ToList ();

			List<int> ids = sameSubTypeItems.Select (p => p.ItemModel["Id"].ToInt ()).ToList ();

			int id = 0;

			// Picks the smallest free Id from 1 to 98; for example, existing Ids 1, 2 and 4 give
			// 3. If all 98 are taken, the loop ends and id stays 0.
			for (int currentId = 1; currentId < 99; currentId++)
			{
				if (ids.Contains (currentId))
				{
					continue;
				}

				id = currentId;
				break;
			}
			
			// The edge model stores the portal type, the chosen Id and the edge side.
			cell.AddEdge (currentEdgeType, 
				new ItemModel (ItemId.Portal, new ItemModel.Param (portalType), new ItemModel.Param ("Id", id), 
					new ItemModel.Param (currentEdgeType)), true);

			_isUserChangedField = true;
		}

		void Right(FieldArea.Cell cell)
		{
			// The same check runs for the Top edge and then the Bottom edge. A portal is removed
			// only if it sits on its own side, Bottom for In and Top for Out, so a portal on the
			// other side stays.
			System.Action<EdgeType> action = edgeType =>
			{
				FieldArea.Item item = cell.GetEdge (edgeType);
				if (item != null && item.ItemModel.ItemId == ItemId.Portal)
				{
					PortalType portalType = item.ItemModel["PortalType"].ToEnum<PortalType> ();
					if (edgeType == EdgeType.Bottom && portalType == PortalType.In ||
					    edgeType == EdgeType.Top && portalType == PortalType.Out)
					{
						cell.RemoveEdge (edgeType, true);
						_isUserChangedField = true;
					}
				}
			};
			
			action (EdgeType.Top);
			action (EdgeType.Bottom);
		}

		/// <summary>
		/// Scans the column downward to the last row given by LevelManager.Level.RowsCount. For a
		/// Bottom edge it starts one row below the cell, and for a Top edge at the cell itself. For
		/// a cell in row 2, an In portal checks rows 3 onward and an Out portal checks rows 2
		/// onward. Any bug, parrot, parrot generator or bug generator found returns true.
		/// </summary>
		private bool IsUnderColumnContainsRisingMechanics(Coords coords, EdgeType edgeType)
		{
			int column = coords.Column;
			int row = edgeType == EdgeType.Bottom ? (coords.Row + 1) : coords.Row;
			for (int currentRow = row; currentRow < LevelManager.Level.RowsCount; currentRow++)
			{
				FieldArea.Cell cell = _field.Cells[column, currentRow];
				if (cell.ContainsItemType (ItemId.Bug) || cell.ContainsItemType (ItemId.Parrot) ||
				    cell.ContainsItemType (ItemId.ParrotGenerator) || cell.ContainsItemType (ItemId.BugGenerator))
				{
					return true;
				}
			}
			return false;
		}
	} 
}
