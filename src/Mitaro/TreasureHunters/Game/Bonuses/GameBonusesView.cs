/*
 * Scene component that holds the references the bonus controllers use for bonus visuals. These are
 * per-type UI data, animators for the single and line effects, the mixer skeleton, and the cannon
 * prefab and ball. The controllers also run their bonus coroutines on it. GetBonusData finds a
 * type's entry in the serialized list. Each private click method publishes a BonusClicked event
 * for one bonus type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Spine.Unity;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Bonuses
{
	public class GameBonusesView : MonoBehaviour
	{
		/// <summary>
		/// Per-type set of UI objects; Serializable lets the BonusesData list be filled in the
		/// Inspector.
		/// </summary>
		[Serializable]
		public class BonusData
		{
			public BonusType BonusType;
			public GameObject Group;
			public string SpriteName;
			public GameObject AvailableGroup;
			public GameObject UnavailableGroup;
			public TextMeshController CountText;
			public TextMeshController UnavailableText;
			public GameObject Plus;
			public GameObject CountGroup;
			public GameObject Glow;	
		}
		
		public GameObject BonusesGroup;

		public tk2dSpriteAnimator SingleBonusAnimator;
		public Vector3 SingleBonusOffset;

		public tk2dSpriteAnimator LineBonusAnimator;
		public tk2dSpriteAnimator HorizontalLineBonusAnimator;

		public SkeletonAnimation MixerSkeletonAnimation;

		public GameObject CannonExplosionPrefab;
		public GameObject CannonBall;

		public List<BonusData> BonusesData = new List<BonusData>();

		public BonusData GetBonusData(BonusType bonusType)
		{
			// Returns the first entry if a type is listed twice, and null if the type is absent.
			return BonusesData.FirstOrDefault(c => c.BonusType == bonusType);
		}

		void SingleBonusClick()
		{
			EventPublisher.Publish(new BonusClicked(BonusType.Single));
		}
		
		void LineBonusClick()
		{
			EventPublisher.Publish(new BonusClicked(BonusType.Line));
		}
		
		void MixerBonusClick()
		{
			EventPublisher.Publish(new BonusClicked(BonusType.Mixer));
		}
		
		void CrossLinesBonusClick()
		{
			EventPublisher.Publish(new BonusClicked(BonusType.CrossLines));
		}
		
		void RhombusBonusClick()
		{
			EventPublisher.Publish(new BonusClicked(BonusType.Rhombus));
		}
	}
}
