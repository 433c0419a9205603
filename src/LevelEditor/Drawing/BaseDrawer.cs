/*
 * Base for level editor drawers: Draw applies one mouse action to a cell with the chosen tool and
 * returns whether the user changed the field, as kept in _isUserChangedField.
 */
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using Zenject;
using Game.Objects.Supers;
using Scenes.Match3.Items;
using Game.Objects;
using Game.AI.ParrotBot;

namespace LevelEditor.Drawing
{
	public abstract class BaseDrawer : IDrawer
	{
        protected bool _isUserChangedField;

		public abstract bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tool tool);
	}
}
