/*
 * Base for panels that show a chosen bonus. Initialize looks the bonus type up in a fixed table
 * and sets the description text and icon sprite from it. Show toggles the whole panel object, and
 * the cancel handler publishes an event for listeners to act on.
 */
using System;
using System.Collections.Generic;
using Game.Bonuses.Events;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Панель выбранного бонуса
	/// </summary>
	public abstract class BaseBonusPanel : MonoBehaviour, IBonusPanel
	{
		#region [INSPECTOR]
		[SerializeField]
		protected TextMeshController _description;
		
		[SerializeField]
		private tk2dSprite _icon;
		#endregion

        /// <summary>
        /// Fixed table for the five bonus types. Initialize indexes it directly, so a type missing
        /// from it throws KeyNotFoundException.
        /// </summary>
        private Dictionary<BonusType, BonusData> _bonusesData = new Dictionary<BonusType, BonusData>()
        {
            {BonusType.Single, new BonusData("booster_01", LangElement.BonusPickaxeDesciption)},
            {BonusType.Line, new BonusData("booster_02", LangElement.BonusThunderDescription)},
            {BonusType.Mixer, new BonusData("booster_03", LangElement.BonusTyphoonDescription)},
            {BonusType.CrossLines, new BonusData("booster_04", LangElement.BonusStormDescription)},
            {BonusType.Rhombus, new BonusData("booster_05", LangElement.BonusCannonDescription)},
        };
		
		public virtual void Initialize(BonusType bonusType)
		{
		    var data = _bonusesData[bonusType];
		    _description.SetText(data.DescriptionElement);
		    _icon.SetSprite(data.SpriteName);
		}

        public virtual void Show(bool value)
        {
            gameObject.SetActive(value);
        }
		
		protected void CancelButtonClick()
		{
			// The panel does not hide itself here; closing is left to whoever handles this event.
			EventPublisher.Publish(new BonusPanelCancelButtonClickEvent());
		}

	    /// <summary>
	    /// Sprite name and text key pair held for each bonus type.
	    /// </summary>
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
	}
}
