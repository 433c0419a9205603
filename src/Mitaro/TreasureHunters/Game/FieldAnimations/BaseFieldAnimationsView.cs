/*
 * Holds the HUD transforms that FieldAnimationsController collapses in Initialize and then
 * animates in. Task, windrose, moves and bonus transforms are plain public fields. The score pane,
 * its mask, the score text and three stars are abstract, so each layout supplies its own, and a
 * layout may return null for the stars.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.FieldAnimations
{
	public abstract class BaseFieldAnimationsView : MonoBehaviour
	{
	    public Transform FirstTask;
	    public Transform FirstTaskCount;
	    public Transform SecondTask;
	    public Transform SecondTaskCount;
	    public Transform ThirdTask;
	    public Transform ThirdTaskCount;

	    public Transform WindroseMain;
	    public Transform WindroseBack;
	    public Transform MovesCount;

	    public Transform FirstBonus;
	    public Transform SecondBonus;
	    public Transform ThirdBonus;

	    public abstract Transform ScorePane { get; }
	    public abstract Transform MaskForScorePane { get; }
	    public abstract Transform ScoreText { get; }

	    public abstract Transform FirstScoreStar { get; }
	    public abstract Transform SecondScoreStar { get; }
	    public abstract Transform ThirdScoreStar { get; }
	}
}
