/*
 * Holds scene references for the last-target hint; its button handlers call CloseAction and
 * UseAction, which LastTargetController.Initialize assigns.
 */
using System;
using UnityEngine;

public class LastTargetView : MonoBehaviour
{
    public Transform MaskParentTransform;
    public MaskGenerator Mask;
    public GameObject Message;
    public GameObject UseButton;
    public GameObject Animator;

    public Action CloseAction;
    public Action UseAction;

    private void CloseButtonOnClick()
    {
        CloseAction();
    }

    private void UseButtonOnClick()
    {
        UseAction();
    }
}
