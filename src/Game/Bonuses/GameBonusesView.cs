/*
 * Scene view holding the references the bonus controllers use: animators and prefabs for bonus
 * effects, plus one BonusData entry per bonus type with its UI groups and texts. Each of its click
 * handlers publishes a BonusClicked with a fixed bonus type. The controllers also use it to start
 * coroutines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Bonuses.Events;
using Spine.Unity;
using UnityEngine;

namespace Game.Bonuses
{
    public class GameBonusesView : MonoBehaviour
    {
        /// <summary>
        /// Serializable so the per-bonus UI references can be filled in the Unity inspector.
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
            // Returns the first entry with this type, or null when the list has none, so callers
            // must handle a missing type.
            return BonusesData.FirstOrDefault(c => c.BonusType == bonusType);
        }

        /// <summary>
        /// Only publishes the event; the reaction is left to subscribers.
        /// </summary>
        private void SingleBonusClick()
        {
            EventPublisher.Publish(new BonusClicked(BonusType.Single));
        }

        private void LineBonusClick()
        {
            EventPublisher.Publish(new BonusClicked(BonusType.Line));
        }

        private void MixerBonusClick()
        {
            EventPublisher.Publish(new BonusClicked(BonusType.Mixer));
        }

        private void CrossLinesBonusClick()
        {
            EventPublisher.Publish(new BonusClicked(BonusType.CrossLines));
        }

        private void RhombusBonusClick()
        {
            EventPublisher.Publish(new BonusClicked(BonusType.Rhombus));
        }
    } 
}
