/*
 * A person's node shows either a fallback tk2d sprite or a downloaded avatar texture. Initialize
 * stores the data and, when there is no picture URL, shows the sprite and hides the avatar
 * renderer. OnAvatarLoaded later switches to the avatar, but only if the loaded id matches the
 * stored one.
 */
using UnityEngine;

public class BasePersonNode : MonoBehaviour
{
    [SerializeField]
    protected Renderer _realAvatarRenderer;

    [SerializeField]
    protected tk2dBaseSprite _dummy;
    protected string _personId;
    protected PersonNodeData _data;

    public virtual void OnAvatarLoaded(Avatar.LoadedAvatarData data)
    {
        // Until Initialize has stored an id, every loaded avatar is ignored.
        if (data == null || string.IsNullOrEmpty(_personId))
        {
            return;
        }

        if (data.Id == _personId)
        {
            _realAvatarRenderer.enabled = true;

            _realAvatarRenderer.material.mainTexture = data.Texture;

            _dummy.gameObject.SetActive(false);
        }
    }

    public virtual void Initialize(PersonNodeData data)
    {
        if (data != null)
        {
            // With a picture URL, the visible state stays as the prefab set it until a matching
            // avatar arrives.
            if (string.IsNullOrEmpty(data.PictureUrl))
            {
                _dummy.SetSprite(data.SpriteName);
                _dummy.gameObject.SetActive(true);
                _realAvatarRenderer
                    .GetComponent<Renderer>()
                    .enabled = false;
            }

            // _personId changes only for non-null data, while _data is replaced even by null.
            _personId = data.Id;
        }

        _data = data;
    }

    public PersonNodeData GetData()
    {
        return _data;
    }
}
