/*
 * Signal carrying the previous and new score. ScoreController fires it on every Score write, and
 * both progress bars listen to it.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Score.Signals;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Game.Score.Signals
{
	public class ScoreChangedSignal : Signal<int, int>
	{
		public class Trigger : TriggerBase
		{
		}
	}
}
