// The game's own text component (no file of the project held it), written from its callers: it sits on a
// UnityEngine.TextMesh (callers reach the TextMesh with GetComponent<TextMesh>()); Text is set and then Commit()
// shows it, SetText does both (from a string or a localization key); the "effect" is the outline drawn by child
// TextMesh copies, recoloured by SetEffectColor/RefreshEffectColor and refitted by RefreshEffect.
using System;
using Language;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextMeshController : MonoBehaviour
{
    public Color EffectColor = Color.black;

    private TextMesh _textMesh;
    private string _text;

    /// <summary>
    /// Raised by Commit when the shown text changed.
    /// </summary>
    public event Action OnTextChanged;

    public TextMesh TextMesh
    {
        get
        {
            if (_textMesh == null)
            {
                _textMesh = GetComponent<TextMesh>() ?? gameObject.AddComponent<TextMesh>();
            }
            return _textMesh;
        }
    }

    /// <summary>
    /// The text to show; it is shown once Commit is called. Until set, the TextMesh's own text.
    /// </summary>
    public string Text
    {
        get { return _text ?? TextMesh.text; }
        set { _text = value; }
    }

    public void SetText(string text)
    {
        Text = text;
        Commit();
    }

    public void SetText(LangElement element)
    {
        SetText(LanguageController.GetText(element));
    }

    public void Commit()
    {
        var text = Text;
        if (TextMesh.text == text)
        {
            return;
        }
        TextMesh.text = text;
        RefreshEffect();
        if (OnTextChanged != null)
        {
            OnTextChanged();
        }
    }

    public void SetEffectColor(Color color)
    {
        EffectColor = color;
        RefreshEffectColor();
    }

    public void RefreshEffectColor()
    {
        foreach (var effect in GetEffectMeshes())
        {
            effect.color = EffectColor;
        }
    }

    /// <summary>
    /// Gives the outline copies the text and size of the main text again.
    /// </summary>
    public void RefreshEffect()
    {
        foreach (var effect in GetEffectMeshes())
        {
            effect.text = TextMesh.text;
            effect.characterSize = TextMesh.characterSize;
        }
    }

    /// <summary>
    /// The width the text takes: its longest line in character cells of the current size (the
    /// stand-in engine has no font metrics).
    /// </summary>
    public float GetWidth(string text)
    {
        int longest = 0;
        foreach (var line in (text ?? string.Empty).Split('\n'))
        {
            longest = Math.Max(longest, line.Length);
        }
        return longest * TextMesh.characterSize;
    }

    private TextMesh[] GetEffectMeshes()
    {
        var meshes = GetComponentsInChildren<TextMesh>(true);
        return Array.FindAll(meshes, mesh => mesh != TextMesh);
    }
}
