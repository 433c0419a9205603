/*
 * Fills a TextMeshController with the localized string for Element, or with an explicit override,
 * turning <br> into newlines and committing.
 */
using System;
using UnityEngine;
using Language;

public class GUILocalizedText : MonoBehaviour {

	public LangElement Element;
	
	protected TextMeshController _text;
	
	// Use this for initialization
	void Start () 
	{
		_text = GetComponent<TextMeshController>();
        UpdateText();
	}
	
	void OnEnable()
	{
        // Does nothing until Start has set _text.
        UpdateText();
        LanguageController.OnLanguageChanged += LangManager_OnLanguageChanged;
	}

	void OnDisable()
	{
        LanguageController.OnLanguageChanged -= LangManager_OnLanguageChanged;
	}

    void LangManager_OnLanguageChanged()
	{
        UpdateText();
	}
	
	public virtual void UpdateText(string text=null)
	{
		if (_text)
		{
			// An empty or null override falls back to the localized string.
			if (!string.IsNullOrEmpty(text))
			{
				_text.Text = text.Replace("<br>", "\n");
			}
			else
			{
                _text.Text = LanguageController.GetText(Element).Replace("<br>", "\n");
			}
            _text.Commit();
		}
	}
}
