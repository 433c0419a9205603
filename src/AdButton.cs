/*
 * Shows one of two child objects depending on whether an ad video can play, rechecking once a
 * second while the component is enabled. Availability needs network reachability and a ready
 * session and video from the injected ads controller. OnEnable starts the polling coroutine and
 * OnDisable stops it, so the first check runs right away on each enable.
 */
using UnityEngine;
using System.Collections;
using Zenject;

public class AdButton : MonoBehaviour
{
    [Inject]
    private IAdsController _adsController;
    [SerializeField]
    private GameObject _enabledState;
    [SerializeField]
    private GameObject _disabledState;

    private bool IsAvailable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable && _adsController.IsSessionReady() && _adsController.IsVideoReady(); }
    }

    private void OnEnable()
    {
        StartCoroutine(CheckForAvailable());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator CheckForAvailable()
    {
        while (true)
        {
            var isAvailable = IsAvailable;
            // Checking activeSelf first means SetActive runs only when availability flips, and the
            // two objects always stay opposite.
            if (_enabledState.activeSelf != isAvailable)
            {
                _enabledState.SetActive(isAvailable);
            }
            if(_disabledState.activeSelf == isAvailable)
            {
                _disabledState.SetActive(!isAvailable);
            }
            yield return new WaitForSeconds(1);
        }
    }
}
