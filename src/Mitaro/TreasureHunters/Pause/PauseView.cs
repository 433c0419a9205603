/*
 * Forwards Unity's OnApplicationPause message to the assigned callback; nothing happens until
 * PauseController.Initialize sets OnApplicationPauseAction.
 */
using System;
using UnityEngine;

namespace Pause
{
    public class PauseView : MonoBehaviour
    {
        public Action<bool> OnApplicationPauseAction;

        private void OnApplicationPause(bool isPaused)
        {
            if (OnApplicationPauseAction != null)
            {
                OnApplicationPauseAction.Invoke(isPaused);
            }
        }
    }
}
