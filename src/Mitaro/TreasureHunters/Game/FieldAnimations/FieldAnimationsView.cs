/*
 * Standard HUD layout: the score pane, its mask, the score text and all three stars come from
 * public fields, so every transform the controller animates can be set in the inspector.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.FieldAnimations
{
	public class FieldAnimationsView : BaseFieldAnimationsView
	{
	    public Transform _scorePane;
	    public Transform _maskForScorePane;
	    public Transform _scoreText;

	    /// <summary>
	    /// The controller skips any star left null here.
	    /// </summary>
	    public Transform _firstScoreStar;
	    public Transform _secondScoreStar;
	    public Transform _thirdScoreStar;

	    public override Transform ScorePane { get { return _scorePane; } }
	    public override Transform MaskForScorePane { get { return _maskForScorePane; } }
	    public override Transform ScoreText { get { return _scoreText; } }

	    public override Transform FirstScoreStar { get { return _firstScoreStar; } }
	    public override Transform SecondScoreStar { get { return _secondScoreStar; } }
	    public override Transform ThirdScoreStar { get { return _thirdScoreStar; } }
    }
}
