/*
 * Sets the last-target use button's face each time it is enabled. The buy group with a localized
 * price appears only when the bonuses controller runs in Single mode and the player holds zero
 * single bonuses. In every other case the free group is shown.
 */
using Game.Bonuses;
using UnityEngine;
using Zenject;

#pragma warning disable 0649

namespace Game.LastTarget
{
    public class LastTargetUseButton : MonoBehaviour
    {
        [Inject]
        private IGameBonusesController _gameBonusesController;

        [Inject]
        private global::Bonuses.IBonusesController _bonusesController;

        [SerializeField]
        private GameObject _freeGroup;

        [SerializeField]
        private GameObject _buyGroup;

        [SerializeField]
        private TextMeshController _buyPrice;

        private void OnEnable()
        {
            bool isFree = true;

            if (_gameBonusesController.ControllerType == BonusesControllerType.Single && _bonusesController.GetBonusCount(BonusType.Single) == 0)
            {
                isFree = false;
            }

            _freeGroup.SetActive(isFree);
            _buyGroup.SetActive(!isFree);

            if (!isFree)
            {
                // The localized text is a format string whose first placeholder receives the
                // single-bonus price.
                _buyPrice.SetText(string.Format(Language.LanguageController.GetText(LangElement.LastTargetUseButtonFor), _bonusesController.GetBonusPrice(BonusType.Single)));
            }
        }
    }
}
