/*
 * Reports each PlayerUsedBonus event to two analytics controllers. The main one always gets the
 * bonus type, then a switch picks one type-specific call on the NorneRio controller.
 */
using System;
using Analytics.Main;
using UnityEngine;
using Zenject;
using Analytics.NorneRio;
using Game.Bonuses.Events;

namespace Game.Bonuses.EventHandlers
{
    public class SendUseBonusAnalytics : IEventHandler<PlayerUsedBonus>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;

        #region [GENERAL API]
        public SendUseBonusAnalytics(IMainAnalyticsController mainAnalyticsController, INorneRioAnalyticsController norneRioAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
        }

        /// <summary>
        /// Runs once per PlayerUsedBonus event it receives; the event's Item is not read here.
        /// </summary>
        public void Handle(PlayerUsedBonus eventMessage)
        {
            _mainAnalyticsController.SendUseItemEvent(eventMessage.BonusType);
            // Each of the five listed types maps to one call; any other type sends only the main
            // event.
            switch (eventMessage.BonusType)
            {
                case BonusType.Single:
                    _norneRioAnalyticsController.SendUseItemWand();
                    break;

                case BonusType.Line:
                    _norneRioAnalyticsController.SendUseItemHat();
                    break;

                case BonusType.Mixer:
                    _norneRioAnalyticsController.SendUseItemWhirl();
                    break;

                case BonusType.CrossLines:
                    _norneRioAnalyticsController.SendUseItemStorm();
                    break;

                case BonusType.Rhombus:
                    _norneRioAnalyticsController.SendUseItemCannon();
                    break;
            }
        }
        #endregion
    }
}
