/*
 * Keeps an on/off state that starts on, tweens the checker's scale to match each change and raises
 * OnSwitched unless told not to; a mouse click flips it.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Toggle : MonoBehaviour {
    [SerializeField]
    private GameObject _checker;

    private bool _isOn = true;
    public bool IsOn {
        get { return _isOn; }
    }

    public Action<bool> OnSwitched;

    public void Switch() {
        Switch(!_isOn);
    }

    public void Switch(bool value, bool invokeAction = true) {
        // Setting the current value again does nothing: no tween starts and no event fires.
        if(value == _isOn) return;

        _isOn = value;
        _checker.transform.DOScale(_isOn? 1 : 0, 0.2f).SetEase(_isOn ? Ease.OutBack : Ease.InBack);
        if (OnSwitched != null && invokeAction)
            OnSwitched(value);
    }

    void OnMouseDown(){
        Switch();
    }
}
