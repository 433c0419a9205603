/*
 * Feeds a season from 1 to 51 and a level from 1 to 20 into UserDataHolder's cheat unlock,
 * together with a paywall toggle that is visible only while level 20 is chosen.
 */
using UnityEngine;

namespace DevTools.Menu {
    public class SeasonsUnlocker : MonoBehaviour {
        [SerializeField] IntField _season;
        [SerializeField] IntField _level;
        [SerializeField] ToggleButton _paywallButton;

        #region Mono

        void Start() {
            _season.Initialize(1, 51, 51);
            _level.Initialize(1, 20, 20, OnLevelValueChanged);
            _paywallButton.Initialize(true);
            OnLevelValueChanged(_level.GetValue());
        }

        #endregion

        void OnLevelValueChanged(int value) {
            // Reads the field rather than the argument; both hold the clamped value.
            _paywallButton.gameObject.SetActive(_level.GetValue() == 20);
        }
        
        void OnUnlockButtonClick() {
            UserDataHolder.CheatOpenLevel(_season.GetValue(), _level.GetValue(), _paywallButton.Value);
        }
    }
}
