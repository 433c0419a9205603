/*
 * Contract for applying an editor tool to a cell and edge on a mouse action.
 */
using Scenes.Match3.Fields;
using DrareRen.Match3;

namespace LevelEditor.Drawing
{
	public interface IDrawer
	{
		bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, 
			Coords coords, EdgeType edgeType, FieldArea.Cell cell, Tools.Tool tool);
	}
}
