/*
 * Base behaviour for a bonus panel. Initialize looks up the bonus type in a fixed table and
 * applies that entry's description text and icon sprite. Show switches the panel's GameObject on
 * or off. Derived panels call CancelButtonClick to publish a cancel event to listeners.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public abstract class BaseBonusPanel : MonoBehaviour, IBonusPanel
    {
        [SerializeField] protected TextMeshController _description = null;
        [SerializeField] private tk2dSprite _icon = null;

        /// <summary>
        /// Holds one entry per listed bonus type. A type with no entry makes Initialize throw
        /// KeyNotFoundException from the indexer.
        /// </summary>
        private Dictionary<BonusType, BonusData> _bonusesData = new Dictionary<BonusType, BonusData>
        {
            { BonusType.Single, new BonusData("booster_01", LangElement.BonusPickaxeDesciption) },
            { BonusType.Line, new BonusData("booster_02", LangElement.BonusThunderDescription) },
            { BonusType.Mixer, new BonusData("booster_03", LangElement.BonusTyphoonDescription) },
            { BonusType.CrossLines, new BonusData("booster_04", LangElement.BonusStormDescription) },
            { BonusType.Rhombus, new BonusData("booster_05", LangElement.BonusCannonDescription) }
        };

        private class BonusData
        {
            public string SpriteName;
            public LangElement DescriptionElement;

            public BonusData(string spriteName, LangElement descriptionElement)
            {
                SpriteName = spriteName;
                DescriptionElement = descriptionElement;
            }
        }

        /// <summary>
        /// Both serialized references default to null, so they must be assigned in the Inspector
        /// before this runs.
        /// </summary>
        public virtual void Initialize(BonusType bonusType)
        {
            BonusData bonusData = _bonusesData[bonusType];

            _description.SetText(bonusData.DescriptionElement);
            _icon.SetSprite(bonusData.SpriteName);
        }

        public virtual void Show(bool value)
        {
            gameObject.SetActive(value);
        }

        /// <summary>
        /// Publishes an event instead of hiding the panel, so subscribers decide what cancelling
        /// does.
        /// </summary>
        protected void CancelButtonClick()
        {
            EventPublisher.Publish(new BonusPanelCancelButtonClickEvent());
        }
    }
}
