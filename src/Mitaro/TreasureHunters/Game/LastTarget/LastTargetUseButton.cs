/*
 * Chooses between a free and a paid look for the last-target use button each time its object is
 * enabled. The button is free unless the game bonuses controller is of Normal type and no Single
 * bonus is left. In that case the buy group is shown and the localized text is filled with the
 * Single bonus price.
 */
namespace Mitaro.TreasureHunters.Game.LastTarget
{
    using global::Mitaro.TreasureHunters.Language;
    using Scenes;
    using UnityEngine;
    using Zenject;
    using Bonuses;
    using global::Mitaro.TreasureHunters.Bonuses;

    public class LastTargetUseButton : MonoBehaviour
    {
        [Inject]
        private IGameBonusesController _gameBonusesController;

        [Inject]
        private IBonusesController _bonusesController;

        [SerializeField]
        private GameObject _freeGroup;

        [SerializeField]
        private GameObject _buyGroup;

        [SerializeField]
        private TextMeshController _buyPrice;

        private void OnEnable()

        {
            var freeUse = true;

            if (_gameBonusesController.ControllerType == ControllerType.Normal && _bonusesController.GetBonusCount(BonusType.Single) == 0)
            {
                freeUse = false;

            }

            _freeGroup.SetActive(freeUse);
            _buyGroup.SetActive(!freeUse);

            if (!freeUse)
            {

                _buyPrice.SetText(string.Format(LanguageController.GetText(LangElement.LastTargetUseButtonFor),

                    _bonusesController.GetBonusPrice(BonusType.Single)));

            }

        }

    }

}
