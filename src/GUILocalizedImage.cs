/*
 * Switches the sprite's collection between language-specific resources while keeping the current
 * sprite name, then asks ancestors to refit their collider.
 */
using UnityEngine;
using Language;

public class GUILocalizedImage : MonoBehaviour {

	public bool IsSelfInitialize = false;
	public bool IsRuntimeInstantiate {get; set;}
	
	protected tk2dSpriteCollectionData _spriteData;
	protected tk2dSprite _sprite;
	protected void Awake()
	{
		_sprite = GetComponent<tk2dSprite>();
	}
	
	// Use this for initialization
	void Start () {
        // IsSelfInitialize applies the current language here; runtime-created instances pass
        // themselves to LanguageController instead.
        if (IsSelfInitialize)
		{
            ChangeLanguage(LanguageController.CurrentLanguage);
		}
		if (IsRuntimeInstantiate)
		{
            LanguageController.SetImage(this);
		}
	}

    public void ChangeLanguage(LangType lang)
    {
        // Only EN and RU load a collection; for any other language the collection loaded earlier
        // is reused, or an error is logged if there is none.
        switch (lang)
        {
            case LangType.EN:
				_spriteData = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("Eng");
                break;
            case LangType.RU:
				_spriteData = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("Ru");
                break;
        }
		if (_spriteData!=null)
		{
			if (_sprite!=null)
			{
				_sprite.SetSprite(_spriteData, _sprite.CurrentSprite.name);
				SendMessageUpwards("FitCollider", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				Debug.LogError("GUILocalizedImage: _sprite is null!" + name);
			}
		}
		else
		{
			Debug.LogError("GUILocalizedImage: _spriteData is null! " + gameObject.name + " | " + Application.loadedLevelName);
		}
    }
}
