/*
 * Shows floating "+points" digits where items scored. Each PointsAddedForItemSignal either adds to
 * a pending entry within 5 units on x and y, or creates a new entry and starts a coroutine. After
 * a short wait, the coroutine takes a ScoreDigits from the pool, shows the summed value and drops
 * the entry. The pooled object goes back when its animation reports completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Score.Signals;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Score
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
			_pointsAddedForItemSignal.Event += SavePointsForPositionAndStartAnimation;
		}
		
		private void OnDestroy()
		{
			_pointsAddedForItemSignal.Event -= SavePointsForPositionAndStartAnimation;
		}
		
		private void SavePointsForPositionAndStartAnimation(int points, BaseItem item)
		{
			// Points that land near the same spot during the wait are merged; for example, two
			// nearby 300-point tiles show as one 600.
			var valueData = _valuesData.FirstOrDefault(c => IsCombine(item.transform.position, c.Position));
			if (valueData != null)
			{
				valueData.Value += points;
			}
			else
			{
				_valuesData.Add(new ValueData{Position = item.transform.position, Value =  points});
				StartCoroutine(WaitAndStartDigitsAnimation(_valuesData[_valuesData.Count - 1]));
			}
		}
		
		private IEnumerator WaitAndStartDigitsAnimation(ValueData valueData)
		{
			// This wait is the window in which nearby points can still join the entry before its
			// value is read.
			yield return new WaitForSeconds(0.01f);
			var digits = _digitsPool.GetInstance();
			// Placed at the first item's position, offset by -70 on z.
			digits.transform.position = valueData.Position.AddZ(-70);
			digits.SetDataAndAnimate(valueData.Value, OnDigitsAnimationFinished);
			// Once the entry is removed, later points at the same spot start a new entry and a new
			// digits object.
			_valuesData.Remove(valueData);
		}

		private void OnDigitsAnimationFinished(ScoreDigits digits)
		{
			_digitsPool.ReleaseInstance(digits);
		}

		private bool IsCombine(Vector3 itemPosition, Vector3 position)
		{
			var offset = itemPosition - position;
			// Z is ignored, and both x and y must differ by less than 5 to merge.
			return Mathf.Abs(offset.x) < 5 && Mathf.Abs(offset.y) < 5;
		}
	}
}
