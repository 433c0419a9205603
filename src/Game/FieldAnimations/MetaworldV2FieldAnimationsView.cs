/*
 * Animation view for MetaworldV2 levels. It supplies the score pane, mask and text, and always
 * returns null for the three stars, so the controller skips star setup and animation.
 */
using UnityEngine;

namespace Game.FieldAnimations
{
    public class MetaworldV2FieldAnimationsView : BaseFieldAnimationsView
    {
        public Transform _scorePane;
        public Transform _maskForScorePane;
        public Transform _scoreText;

        public override Transform ScorePane
        {
            get { return _scorePane; }
        }
        public override Transform MaskForScorePane
        {
            get { return _maskForScorePane; }
        }
        public override Transform ScoreText
        {
            get { return _scoreText; }
        }

        public override Transform FirstScoreStar
        {
            get { return null; }
        }

        public override Transform SecondScoreStar
        {
            get { return null; }
        }

        public override Transform ThirdScoreStar
        {
            get { return null; }
        }
    }
}
