/*
 * Edits saved metaworld data from a debug panel: two toggles choose which metaworld type is
 * current, and two minute fields set an expiration moment in the future and a completion moment in
 * the past. Every handler changes _dataHolder.Data and then calls WriteData.
 */
using System;
using Zenject;
using Metaworld;
using UnityEngine;

namespace DevTools.Menu {
    public class MetaworldSettings : MonoBehaviour {
        [Inject] PlayerPrefsDataHolder<MetaworldData> _dataHolder;
        [Inject] IMetaworldController _metaworldController;
        
        [SerializeField] ToggleButton _v1Toggle;
        [SerializeField] ToggleButton _v2Toggle;
        [SerializeField] IntField _expirationField;
        [SerializeField] IntField _completeField;

        #region Mono

        void Start() {
            // Toggles start from the saved type; ToggleButton.Initialize does not run its
            // callback, so nothing is written at startup.
            _v1Toggle.Initialize(_dataHolder.Data.CurrentMetaworldType == MetaworldType.V1, OnV1ToggleClick);
            _v2Toggle.Initialize(_dataHolder.Data.CurrentMetaworldType == MetaworldType.V2, OnV2ToggleClick);
            _expirationField.Initialize(0, 99999, 1);
            _completeField.Initialize(0, 99999, 1);
        }

        #endregion

        void OnV1ToggleClick(bool value) {
            // The toggle's value is ignored: each click makes V1 current and switches the other
            // toggle off without firing that toggle's callback.
            _v2Toggle.SetActive(false);
            _dataHolder.Data.CurrentMetaworldType = MetaworldType.V1;
            _dataHolder.WriteData();
        }
        
        void OnV2ToggleClick(bool value) {
            _v1Toggle.SetActive(false);
            _dataHolder.Data.CurrentMetaworldType = MetaworldType.V2;
            _dataHolder.WriteData();
        }

        void OnExpirationFieldSaveButtonClick() {
            _dataHolder.Data.MetaworldExpirationTime = DateTime.UtcNow.AddMinutes(_expirationField.GetValue());
            _dataHolder.Data.IsExpirationTimerStarted = true;
            _dataHolder.WriteData();
        }
        
        void OnCompleteFieldSaveButtonClick() {
            // The minutes are negated, so entering 30 sets the completion time to 30 minutes
            // before now in UTC.
            _dataHolder.Data.MetaworldCompleteTime = DateTime.UtcNow.AddMinutes(-_completeField.GetValue());
            _dataHolder.WriteData();
        }
    }
}
