/*
 * Sets up a loading screen's localized visuals and camera binding. Start calls Refresh, which
 * picks the logo sprite for the current language, fills the loading label with translated text,
 * and then points each direct child's camera anchor at the main camera. Refresh is public and
 * repeats all three steps whenever it is called.
 */
using UnityEngine;
using DorteTec.Experiments;
using ValberelLib;

public class LoaderController : MonoBehaviour
{
    public tk2dSprite[] LogoSprite;
	public TextMeshController LoadingLabel;
	protected virtual void Start()
	{		
        Refresh();
	}

    private void OnEnable()
    {
	}

    void UpdateCamera()
    {
        tk2dCamera cam = Camera.main.GetComponent<tk2dCamera>();
        if (cam != null)
        {
        }
    }

    public void RefreshLogoSprite()
    {
        var lang = Language.LanguageController.CurrentLanguage;
        if (lang == Language.LangType.RU)
        {
            // Only RU selects the Russian logo; every other language falls through to the English
            // one. Null entries in LogoSprite are skipped in both branches.
            foreach(var sprite in LogoSprite)
            {
                if (sprite != null)
                {
                    sprite.SetSprite("logoRu");
                }
            }            
        }
        else
        {
			foreach (var sprite in LogoSprite)
			{
				if (sprite != null)
				{
					sprite.SetSprite("logoEn");
				}
			}
		}
	}

	protected void TranslateLoadingLabel()
	{
		// With no label assigned, translation is silently skipped.
		if (LoadingLabel != null)
		{
			LoadingLabel.Text = Language.LanguageController.GetText(LangElement.LoadingLabel);
            // Commit is needed after setting Text so the tk2d text mesh is rebuilt with the new
            // string.
            LoadingLabel.Commit();
        }
	}

    public void Refresh()
    {
        RefreshLogoSprite();
        TranslateLoadingLabel();

        // Only direct children are checked, not deeper descendants, and children without an anchor
        // are left alone.
        for (int i = 0; i < transform.childCount; i++)
        {
            tk2dCameraAnchor anchor = transform.GetChild(i).GetComponent<tk2dCameraAnchor>();
            if (anchor != null)
            {
                anchor.AnchorCamera = Camera.main;
			}
        }
    }
}
