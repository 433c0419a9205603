/*
 * Unity component that passes OnApplicationPause to whatever handler ApplicationController
 * assigns. With no handler assigned, the callback is ignored.
 */
using System;
using UnityEngine;

public class ApplicationView : MonoBehaviour
{
    public GameObject AppmetricaAndroidPrefab;

    public GameObject AppmetricaIOSPrefab;

    public Action<bool> OnApplicationPauseAction;

    private void OnApplicationPause(bool isPaused)
    {
        if (OnApplicationPauseAction != null)
        {
            OnApplicationPauseAction.Invoke(isPaused);
        }
    }
}
