/*
 * Passes the level field, ranging 0 to 6 and starting at 6, to UserDataHolder's cheat unlock with
 * the level type matching the inspector's metaworld type.
 */
using Metaworld;
using UnityEngine;

namespace DevTools.Menu {
    public class MetaworldUnlocker : MonoBehaviour {
        [SerializeField] MetaworldType _metaworldType;
        [SerializeField] IntField _level;

        #region Mono

        void Start() {
            _level.Initialize(0, 6, 6);
        }

        #endregion

        void OnUnlockButtonClick() {
            // Types other than V1 and V2 match no case and unlock nothing.
            switch (_metaworldType) {
                case MetaworldType.V1:
                    UserDataHolder.CheatOpenMetaworldLevel(LevelType.Metaworld, _level.GetValue());
                    break;
                case MetaworldType.V2:
                    UserDataHolder.CheatOpenMetaworldLevel(LevelType.MetaworldV2, _level.GetValue());
                    break;
            }
        }
    }
}
