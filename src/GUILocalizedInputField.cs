/*
 * Shows the localized text for Element as the InputField's placeholder and refreshes it whenever
 * the language changes.
 */
using System;
using UnityEngine;
using Language;
using UnityEngine.UI;

public class GUILocalizedInputField : MonoBehaviour {

	public LangElement Element;
	
	protected InputField _text;
	
	// Use this for initialization
	void Start () 
	{
		_text = GetComponent<InputField>();
        UpdateText();
	}
	
	void OnEnable()
	{
        // OnEnable runs before Start on first activation, while _text is still unset, so this call
        // only takes effect on later re-enables.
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
			if (!string.IsNullOrEmpty(text))
			{
				((Text)_text.placeholder).text = text.Replace("<br>", "\n");
			}
			else
			{
                ((Text)_text.placeholder).text = LanguageController.GetText(Element).Replace("<br>", "\n");
			}
		}
	}
}
