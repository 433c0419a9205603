/*
 * Slides a mask along the bar in proportion to score over maxScore and prints both numbers. For
 * example, 300 of 1200 with length 400 puts the mask 100 units right of _maskXEmpty.
 */
using System;
using DG.Tweening;
using TopPanels.Lives;
using UnityEngine;
using Utils.Extensions;
using Random = UnityEngine.Random;

namespace Windows_Legacy.LevelDefeatMetaworldV2
{
	public class ProgressBar : MonoBehaviour
	{
		[SerializeField]
		private int _barLength;
		[SerializeField]
		private GameObject _mask;
		[SerializeField]
		private float _maskXEmpty;
		[SerializeField]
		private TextMeshController _score;

		public void Initialize(int score, int maxScore)
		{
			// The float cast avoids integer division, which would give 0 for any score below
			// maxScore.
			var progress = (float)score / maxScore;
			var maskX = _barLength * progress;
			_mask.transform.localPosition = _mask.transform.localPosition.SetX(_maskXEmpty + maskX);
			_score.SetText($"{score}/{maxScore}");
		}
	}
}
