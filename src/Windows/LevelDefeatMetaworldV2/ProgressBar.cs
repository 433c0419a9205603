/*
 * Moves a mask along the bar in proportion to score over maxScore and shows the pair as text.
 */
using Scenes;
using Scenes.Map.Signals;
using UnityEngine;
using Zenject;

namespace Windows.LevelDefeatMetaworldV2
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private int _barLength;
        [SerializeField] private GameObject _mask;
        [SerializeField] private float _maskXEmpty;
        [SerializeField] private TextMeshController _score;

        public void Initialize(int score, int maxScore)
        {
            // For example, score 30, maxScore 60 and _barLength 200 give progress 0.5, so the mask
            // sits at _maskXEmpty + 100. Progress is not clamped, and float division by a zero
            // maxScore gives Infinity or NaN.
            var progress = (float)score / (float)maxScore;
            var newMaskX = _barLength * progress;
            _mask.transform.localPosition = _mask.transform.localPosition.SetX(_maskXEmpty + newMaskX);
            _score.SetText($"{score}/{maxScore}");
        }
    }
}
