/*
 * A click on the assigned tk2d UI item raises OnFriendButtonPressed with the node's stored data.
 * The handler is attached only while the component is enabled.
 */
using System;
using UnityEngine;

public class ButtonPersonNode : BasePersonNode
{
    [SerializeField]
    tk2dUIItem _button;

    public event Action<PersonNodeData> OnFriendButtonPressed;

    void OnEnable()
    {
        _button.OnClickUIItem += _button_OnClickUIItem;
    }

    void OnDisable()
    {
        _button.OnClickUIItem -= _button_OnClickUIItem;
    }

    void _button_OnClickUIItem(tk2dUIItem obj)
    {
        if (OnFriendButtonPressed != null)
        {
            OnFriendButtonPressed(_data);
        }
    }
}
