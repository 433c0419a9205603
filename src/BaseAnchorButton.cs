/*
 * Base for map anchor buttons: subclasses override UpdateState, and each enable or disable of the
 * object raises OnStateChanged when a listener is set.
 */
using System;
using UnityEngine;

public class BaseAnchorButton : MonoBehaviour
{
    public Action OnStateChanged;

    public virtual void UpdateState()
    {
        
    }

    private void OnEnable()
    {
        if (OnStateChanged != null)
        {
            OnStateChanged();
        }
    }

    private void OnDisable()
    {
        if (OnStateChanged != null)
        {
            OnStateChanged();
        }
    }
}
