/*
 * HUD layout without score stars. The pane, mask and text come from fields, while all three star
 * properties return null, which the controller checks before collapsing or growing a star.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.FieldAnimations
{
	public class MetaworldV2FieldAnimationsView : BaseFieldAnimationsView
	{
	    public Transform _scorePane;
	    public Transform _maskForScorePane;
	    public Transform _scoreText;

	    public override Transform ScorePane { get { return _scorePane; } }
	    public override Transform MaskForScorePane { get { return _maskForScorePane; } }
	    public override Transform ScoreText { get { return _scoreText; } }

	    public override Transform FirstScoreStar { get { return null; } }
	    public override Transform SecondScoreStar { get { return null; } }
	    public override Transform ThirdScoreStar { get { return null; } }
	}
}
