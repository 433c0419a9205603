/*
 * Moves and rescales this object per language, using the first LocalizedTransform entry that
 * matches the current language and leaving the transform unchanged if none matches.
 */
using System;
using UnityEngine;
using Language;

public class GUILocalizedTransform : MonoBehaviour {

	public GUILocalizationTransform[] LocalizedTransform;
	
	// Use this for initialization
	void Start () {
		UpdateTransform();
	}
	
	void OnEnable()
	{
		UpdateTransform();
        LanguageController.OnLanguageChanged += LangManager_OnLanguageChanged;
	}

	void OnDisable()
	{
        LanguageController.OnLanguageChanged -= LangManager_OnLanguageChanged;
	}

    void LangManager_OnLanguageChanged()
	{
        UpdateTransform();
	}
	
	public void UpdateTransform()
	{
        LangType lang = LanguageController.GetCurrentLanguage();         
		for (int i=0; i<LocalizedTransform.Length; i++)
		{
			if (LocalizedTransform[i].Language == lang)
			{
				transform.localPosition = LocalizedTransform[i].LocalPosition;
				transform.localScale = LocalizedTransform[i].LocalScale;
				break;
			}
		}
	}
}
[Serializable]
public class GUILocalizationTransform
{
    public LangType Language;
	public Vector3 LocalPosition;
    /// <summary>
    /// Defaults to unit scale so that entries meant only to move the object do not shrink it to
    /// zero size.
    /// </summary>
    public Vector3 LocalScale = new Vector3(1, 1, 1);
}
