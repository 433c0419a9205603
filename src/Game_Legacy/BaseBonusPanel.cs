/*
 * Base Unity component for a match-3 bonus panel that shows one bonus's icon and localized
 * description. Initialize looks the bonus id up in a fixed table and sets the text and sprite from
 * it, Show toggles the whole object, and subclasses call CancelButtonClick to publish a cancel
 * event.
 */
namespace Game_Legacy
{
    using System.Collections.Generic;
    using Scenes.Match3.Bonuses;
    using UnityEngine;

    public abstract class BaseBonusPanel : MonoBehaviour, IBonusPanel
    {
        [SerializeField] protected TextMeshController _description;
        [SerializeField] private tk2dSprite _icon;

        /// <summary>
        /// Covers only these five ids; any other BonusId makes Initialize throw.
        /// </summary>
        private Dictionary<BonusId, BonusData> _bonusesData = new Dictionary<BonusId, BonusData>
        {
            {BonusId.Single, new BonusData("single", LocalizationStringId.BonusPickaxeDesciption)},
            {BonusId.Line, new BonusData("line", LocalizationStringId.BonusThunderDescription)},
            {BonusId.Mixer, new BonusData("mixer", LocalizationStringId.BonusTyphoonDescription)},
            {BonusId.CrossLines, new BonusData("crosslines", LocalizationStringId.BonusStormDescription)},
            {BonusId.Rhombus, new BonusData("rhombus", LocalizationStringId.BonusCannonDescription)}
        };

        protected BaseBonusPanel()
        {
        }

        public virtual void Initialize(BonusId bonusId)
        {
            // The dictionary indexer throws KeyNotFoundException for an unmapped id, before any
            // text or sprite changes.
            var data = this._bonusesData[bonusId];
            this._description.SetText(data.DescriptionElement);
            this._icon.SetSprite(data.SpriteName);
        }

        public virtual void Show(bool value)
        {
            // Deactivating the GameObject also hides its children.
            this.gameObject.SetActive(value);
        }

        protected void CancelButtonClick()
        {
            // The event carries no data, so subscribers cannot tell which bonus was cancelled.
            EventPublisher.Publish(new Bonuses.Events.BonusPanelCancelButtonClickEvent());
        }

        private class BonusData
        {
            public string SpriteName;
            public LocalizationStringId DescriptionElement;

            public BonusData(string spriteName, LocalizationStringId descriptionElement)
            {
                this.SpriteName = spriteName;
                this.DescriptionElement = descriptionElement;
            }
        }
    }
}
