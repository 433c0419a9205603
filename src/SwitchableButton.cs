/*
 * Shows one of two objects by a flag: true activates the active state and hides the inactive one,
 * false does the reverse, and an unassigned object is skipped.
 */
using UnityEngine;

public class SwitchableButton : MonoBehaviour
{
    [SerializeField]
    private GameObject _activeState;

    [SerializeField]
    private GameObject _inactiveState;

    public void Switch(bool value)
    {
        if (_activeState != null)
        {
            _activeState.SetActive(value);
        }

        if (_inactiveState != null)
        {
            _inactiveState.SetActive(!value);
        }
    }
}
