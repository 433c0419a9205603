/*
 * On each enable, shows the default group when the bonuses controller is of the Europe type, and
 * otherwise shows the other group with its localized price text formatted with 500.
 */
using Zenject;
using UnityEngine;
using Bonuses;
using Language;

public class LastTargetUseButton : MonoBehaviour {

    [Inject]
    private IBonusesController _bonusesController;

    [SerializeField]
    private GameObject _defaultGroup;
    [SerializeField]
    private GameObject _buyForRussianGroup;

    [SerializeField]
    private TextMeshController _buyForRussianPrice;


    void OnEnable () {

        bool isEuro = _bonusesController.ControllerType == BonusesControllerType.Europe;

        _defaultGroup.SetActive(isEuro);
        _buyForRussianGroup.SetActive(!isEuro);

        if(!isEuro)
        {
            _buyForRussianPrice.SetText(string.Format(LanguageController.GetText(LangElement.LastTargetUseButtonFor), 500));
        }

    }
}
