/*
 * Shows floating point numbers where items were cleared. Each points signal either adds to a
 * pending entry within 5 units in x and y, or creates a new entry and starts a coroutine. After a
 * short wait that coroutine takes a ScoreDigits from the pool, places it, animates the summed
 * value and drops the entry. The finished callback returns the digits to the pool, so items
 * cleared together near one spot show a single combined number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Game_Legacy.Score.Signals;

namespace Game_Legacy.Score
{
    public class ScoreDigitsAnimator : MonoBehaviour
    {
        [Serializable]
        public class ValueData
        {
            public Vector3 Position;
            public int Value;
        }
        
        [Inject] private ScoreDigitsPool _digitsPool;
        [Inject] private PointsAddedForItemSignal _pointsAddedForItemSignal;

        private List<ValueData> _valuesData = new List<ValueData>();
        
        private void Awake()
        {
            _pointsAddedForItemSignal += SavePointsForPositionAndStartAnimation;
        }

        private void OnDestroy()
        {
            _pointsAddedForItemSignal -= SavePointsForPositionAndStartAnimation;
        }

        private void SavePointsForPositionAndStartAnimation(int points, BaseItem item)
        {
            // Entries leave the list once their coroutine fires, so points merge only inside that
            // short window.
            var valueData = _valuesData.FirstOrDefault(c => IsCombine(item.transform.position, c.Position));

            if (valueData != null)
            {
                valueData.Value += points;
            }
            else
            {
                _valuesData.Add(new ValueData
                {
                    Position = item.transform.position,
                    Value = points
                });
                StartCoroutine(WaitAndStartDigitsAnimation(_valuesData[_valuesData.Count - 1]));
            }
        }

        private IEnumerator WaitAndStartDigitsAnimation(ValueData valueData)
        {
            // This wait is the window in which nearby points keep adding to valueData.
            yield return new WaitForSeconds(0.01f);
            
            var digits = _digitsPool.GetInstance();
            digits.transform.position = valueData.Position;
            digits.transform.SetLocalZ(-15);
            digits.SetDataAndAnimate(valueData.Value, OnDigitsAnimationFinished);
            _valuesData.Remove(valueData);
        }

        private void OnDigitsAnimationFinished(ScoreDigits digits)
        {
            _digitsPool.ReleaseInstance(digits);
        }

        private bool IsCombine(Vector3 itemPosition, Vector3 position)
        {
            var difference = itemPosition - position;
            
            // Example: positions (0,0) and (4.9,-3) merge, but (5,0) does not, because the test is
            // strict.
            return Mathf.Abs(difference.x) < 5 && Mathf.Abs(difference.y) < 5;
        }
    }
}
