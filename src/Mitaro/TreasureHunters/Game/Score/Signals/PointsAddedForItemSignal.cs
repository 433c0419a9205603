/*
 * Signal carrying the points awarded and the scoring item; ScoreController fires it and
 * ScoreDigitsAnimator listens.
 */
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Game.Score.Signals
{
	public class PointsAddedForItemSignal : Signal<int, BaseItem>
	{
		public class Trigger : TriggerBase
		{
		}
	}
}
