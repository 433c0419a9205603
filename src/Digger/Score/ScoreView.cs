/*
 * Shows the score as text and as a mask slid along x, and flies a score item from a treasure to a
 * fixed target. SetScore tweens the mask to an x interpolated from a thresholds table.
 * AnimateScoreItem maps a world position from the ground camera into the GUI camera's space and
 * spawns a new ScoreItem there.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Digger.Score
{
    public class ScoreView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshController _score;

        [SerializeField]
        private Transform _mask;

        [SerializeField]
        private GameObject _scoreItemPrefab;

        [SerializeField]
        private Camera _groundCamera;

        [SerializeField]
        private Camera _guiCamera;

        [SerializeField]
        private GameObject _targetForScoreItem;

        [System.Serializable]
        private class MaskPositionData
        {
            public int Score;
            public int X;

            public MaskPositionData(int score, int x)
            {
                Score = score;
                X = x;
            }
        }

        /// <summary>
        /// Entries must stay in ascending Score order, because the lookup takes the first entry
        /// whose Score is greater than the value.
        /// </summary>
        private static List<MaskPositionData> MASK_POSITIONS = new List<MaskPositionData>()
        {
            new MaskPositionData(100, 83),
            new MaskPositionData(200, 117),
            new MaskPositionData(250, 153),
            new MaskPositionData(300, 187),
            new MaskPositionData(350, 223),
            new MaskPositionData(400, 256),
            new MaskPositionData(450, 291),
            new MaskPositionData(500, 328)
        };

        public void SetScore(int value)
        {
            _score.SetText(value.ToString());

            // The mask eases to its new x over 0.2 s rather than jumping.
            _mask.DOLocalMoveX(GetXOffsetForMask(value), 0.2f)
                .SetEase(Ease.OutCubic);
        }

        public void AnimateScoreItem(TreasureModel.Type treasureType, Vector3 position)
        {
            var go = Instantiate(_scoreItemPrefab);
            Vector3 screenPos = _groundCamera.WorldToScreenPoint(position);

            // Going through screen space puts the item at the treasure's on-screen spot, but in
            // the GUI camera's world.
            Vector3 guiPos = _guiCamera.ScreenToWorldPoint(screenPos);
            go.transform.position = guiPos;

            var scoreItem = go.GetComponent<ScoreItem>();
            scoreItem.Initialize(treasureType);
            scoreItem.Fly(_targetForScoreItem.transform.position);
        }

        private float GetXOffsetForMask(int score)
        {
            MaskPositionData nextData = null;
            MaskPositionData prevData = null;

            for (int i = 0; i < MASK_POSITIONS.Count; i++)
            {
                var data = MASK_POSITIONS[i];

                // The test is strictly greater, so a score equal to a threshold lands exactly on
                // that entry's X. For 200, next is 250 and prev is 200, the percent is 0 and x is
                // 117.
                if(data.Score > score)
                {
                    nextData = data;

                    if(i > 0)
                    {
                        prevData = MASK_POSITIONS[i - 1];
                    }

                    break;
                }
            }

            var result = 0f;

            if (nextData == null)
            {
                // Scores of 500 or more stay clamped to the last X, 328.
                result = MASK_POSITIONS[MASK_POSITIONS.Count - 1].X;
            }
            else
            {
                if (prevData == null)
                {
                    // Below the first threshold the range starts at 0,0, so a score of 50 gives 83
                    // × 0.5 = 41.5.
                    prevData = new MaskPositionData(0, 0);
                }

                var deltaScore = nextData.Score - prevData.Score;
                var deltaScorePercent = score - prevData.Score;

                var deltaX = nextData.X - prevData.X;
                var percent = (float)deltaScorePercent / (float)deltaScore;
                // Linear interpolation: 225 is halfway between 200 (x 117) and 250 (x 153), so x =
                // 117 + 36 × 0.5 = 135.
                result = prevData.X + deltaX * percent;
            }

            return result;
        }
    }
}
