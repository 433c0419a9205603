/*
 * Picks the sprite name for the current language from Localization and applies it, hiding the
 * renderer when that entry's name is empty.
 */
using System;
using UnityEngine;
using Language;

public class GUILocalizedSprite : MonoBehaviour {

	public tk2dSprite Sprite;
    public GUILocalizationSprite[] Localization;

    // Use this for initialization
	void Start () 
	{
		if (Sprite==null)
		{
			Sprite = GetComponent<tk2dSprite>();
		}
        Refresh();
	}

    public void Refresh()
    {
		if (Sprite == null)
		{
			return;
		}
        for (int i = 0; i < Localization.Length; i++)
        {
            // The first entry for the language wins; with no entry, the sprite is left as it is.
            if (Localization[i].Type == LanguageController.CurrentLanguage)
            {
				if (! string.IsNullOrEmpty(Localization[i].SpriteName))
				{
					if (!Sprite.GetComponent<Renderer>().enabled)
					{
						Sprite.GetComponent<Renderer>().enabled = true;
					}
					Sprite.SetSprite(Localization[i].SpriteName);
				}
				else
				{
					Sprite.GetComponent<Renderer>().enabled = false;
				}
                break;
            }
        }
    }

	/// <summary>
	/// On first enable, before Start, Sprite is null unless it was set in the inspector, so Refresh
	/// returns at once.
	/// </summary>
	protected virtual void OnEnable () {
        Refresh();
		LanguageController.OnLanguageChanged += LangManager_OnLanguageChanged;
        Refresh();
	}

	protected virtual void OnDisable () {
        LanguageController.OnLanguageChanged -= LangManager_OnLanguageChanged;
	}

    void LangManager_OnLanguageChanged()
	{
		Refresh();
	}
}
[Serializable]
public class GUILocalizationSprite
{
    public LangType Type;
    public string SpriteName;
}
