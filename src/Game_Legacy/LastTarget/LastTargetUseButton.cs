/*
 * Chooses which variant of the last-target use button to show each time the object is enabled. The
 * free group shows unless the bonuses manager runs the Common game type and the player holds no
 * Single bonus. In that case the buy group shows instead, with the localized label filled with the
 * Single bonus price.
 */
using Bonuses;
using Client_Common.Extensions;
using DataModule;
using Game_Legacy.Bonuses;
using Languages;
using Scenes.Main;
using Scenes.Match3.Bonuses;
using Scenes.Match3.GameField;
using Zenject;
using UnityEngine;

namespace Game_Legacy.LastTarget
{
    public class LastTargetUseButton : MonoBehaviour
    {
        [Inject] private IBonusesManager _bonusesManager;
        [Inject] private IBonusesHolder _bonusesHolder;

        [SerializeField] private GameObject _freeGroup;
        [SerializeField] private GameObject _buyGroup;
        [SerializeField] private TextMeshController _buyPrice;
        
        private void OnEnable()
        {
            var isFree = true;
            
            if (_bonusesManager.ControllerType == GameType.Common && _bonusesHolder.GetBonusCount(BonusId.Single) == 0)
                isFree = false;
            
            _freeGroup.SetActive(isFree);
            _buyGroup.SetActive(!isFree);
            
            if(!isFree)
                _buyPrice.SetText(string.Format(Localization.GetText(LocalizationStringId.LastTargetUseButtonFor), _bonusesHolder.GetBonusPrice(BonusId.Single)));
        }
    }
}
