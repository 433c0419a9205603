/*
 * Holds the HUD transforms that FieldAnimationsController hides and then tweens in at level start.
 * Task, windrose, moves and bonus slots are shared fields. The score parts are abstract so each
 * level-type view supplies its own, and the star getters may return null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.FieldAnimations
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
