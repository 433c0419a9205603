/*
 * A button that, once given a window type and a label, raises OnButtonPressed with that type on
 * each click. The label is committed to the text mesh at once, and the click handler is attached
 * only while the component is enabled.
 */
using System;
using UnityEngine;

public class WindowsTestButton : MonoBehaviour
{
    [SerializeField]
    private tk2dUIItem _mainButton;

    [SerializeField]
    private TextMeshController _buttonTextMesh;

    private Windows.WindowType _type;

    public event Action<Windows.WindowType> OnButtonPressed;

    /// <summary>
    /// Until this is called, a click reports the default WindowType value.
    /// </summary>
    public void Initalize(Windows.WindowType type, string windowName)
    {
        _type = type;
        _buttonTextMesh.Text = windowName;
        _buttonTextMesh.Commit();
    }

    void OnEnable()
    {
        _mainButton.OnClickUIItem += OnButtonClick;
    }

    void OnDisable()
    {
        _mainButton.OnClickUIItem -= OnButtonClick;
    }

    void OnButtonClick(tk2dUIItem obj)
    {
        if (OnButtonPressed != null)
        {
            OnButtonPressed(_type);
        }
    }
}
