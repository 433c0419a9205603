/*
 * Exposes the selected bonus node and applies a bonus to a cell, taking an onComplete callback.
 */
using System;
using Match3.Bonuses.Panels.Nodes;
using Match3.Fields.Cells;

namespace Scenes.Match3.Bonuses
{
	public interface IBonusesManager
	{
		BonusNode SelectedBonusNode { get; }
		void UseBonus( BonusId bonusId, Cell cell, Action onComplete );
	}
}
