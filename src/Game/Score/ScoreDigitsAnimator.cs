/*
 * Turns PointsAddedForItemSignal into floating "+points" numbers. Points from items within 5 units
 * in x and y of a pending entry are added to that entry instead of creating a new one. After a
 * short delay, a pooled ScoreDigits is placed at the entry's position and animated. It is released
 * back to the pool when its animation finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Score.Signals;
using UnityEngine;
using Zenject;

namespace Game.Score {
    public class ScoreDigitsAnimator : MonoBehaviour {
        [Inject] private ScoreDigitsPool _digitsPool;
        [Inject] private PointsAddedForItemSignal _pointsAddedForItemSignal;

        [Serializable]
        public class ValueData {
            public Vector3 Position;
            public int Value;
        }

        /// <summary>
        /// Holds entries that are waiting for their delay; each entry is removed once its digits
        /// start.
        /// </summary>
        private List<ValueData> _valuesData = new List<ValueData>(); 

        private void Awake() {
            _pointsAddedForItemSignal.Event += SavePointsForPositionAndStartAnimation;
        }

        private void OnDestroy() {
            _pointsAddedForItemSignal.Event -= SavePointsForPositionAndStartAnimation;
        }

        private void SavePointsForPositionAndStartAnimation(int points, BaseItem item) {
            // For example, an item at (100, 200) merges into a pending entry at (103, 198),
            // because both offsets are under 5.
            var data = _valuesData.FirstOrDefault(c => IsCombine(item.transform.position, c.Position));
            if (data != null) {
                data.Value += points;
                return;
            }
            _valuesData.Add(new ValueData() {Position = item.transform.position, Value = points});
            // Only a new entry starts a coroutine. Merged points ride on the coroutine that is
            // already waiting.
            StartCoroutine(WaitAndStartDigitsAnimation(_valuesData[_valuesData.Count - 1]));
        }

        private IEnumerator WaitAndStartDigitsAnimation(ValueData valueData) {
            // This brief wait is the window in which points from the same burst can merge into one
            // number.
            yield return new WaitForSeconds(0.01f);
            var digits = _digitsPool.GetInstance();
            digits.transform.position = valueData.Position.AddZ(-70);
            digits.SetDataAndAnimate(valueData.Value, OnDigitsAnimationFinished);
            // Removing the entry after the digits start means later points at the same spot begin
            // a new number.
            _valuesData.Remove(valueData);
        }

        private void OnDigitsAnimationFinished(ScoreDigits digits) {
            _digitsPool.ReleaseInstance(digits);
        }

        private bool IsCombine(Vector3 itemPosition, Vector3 position) {
            var delta = itemPosition - position;
            return Mathf.Abs(delta.x) < 5 && Mathf.Abs(delta.y) < 5;
        }

    }
}
