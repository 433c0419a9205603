/*
 * Shows one friend as a name, an avatar and a check mark, and can be marked filtered so it cannot
 * be clicked. SetUser shows the placeholder avatar at once and asks the shared AvatarController to
 * load the picture. OnAvatarLoaded swaps in the real sprite only when the loaded id matches the
 * stored user id. Initialize must run before SetUser(string), which reads the injected social
 * controller.
 */
using System;

using Avatar;
using Social;
using UnityEngine;
using Zenject;

public class FriendElement : MonoBehaviour
{
    public tk2dUIItem SelectButton;
    public GameObject DummyAvatar;
    public SpriteRenderer UserAvatar;
    public TextMeshController NameText;
    public GameObject Checked;
    public bool ShowFullName;
    [SerializeField]
    private tk2dSprite _backSprite;
    [SerializeField]
    private tk2dSprite _frameSprite;
    [SerializeField]
    private GameObject _selectGroup;
    private string _userId;
    private bool _checked;
    private bool _avatarLoaded;
    private ISocialController _socialController;
    private AvatarController _avatarController;
    private bool _isAvatarSubscribed;

    /// <summary>
    /// If Unity's OnEnable ran before injection, it skipped subscribing because the controller was
    /// still null, so it is called again here; _isAvatarSubscribed keeps the handler from being
    /// added twice.
    /// </summary>
    [PostInject]
    public void Initialize(ISocialController socialController, AvatarController avatarController)
    {
        _socialController = socialController;
        _avatarController = avatarController;
        OnEnable();
    }

    /// <summary>
    /// A filtered element has its click item disabled and its selection group hidden.
    /// </summary>
    public void SetFiltered(bool filtered)
    {
        SelectButton.enabled = !filtered;
        _selectGroup.SetActive(!filtered);
    }

    protected void OnEnable()
    {
        if (_avatarController != null && !_isAvatarSubscribed)
        {
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
            _isAvatarSubscribed = true;
        }
    }

    protected void OnDisable()
    {
        _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
        _isAvatarSubscribed = false;
    }

    public void SetChecked(bool state)
    {
        _checked = state;
        Checked.SetActive(_checked);
    }

    public bool IsChecked()
    {
        return _checked;
    }

    public void SetUser(string userId)
    {
        SocialProfile friendSocialProfile = _socialController.GetFriendSocialProfile(userId);
        SetUser(friendSocialProfile);
    }

    /// <summary>
    /// A null profile only shows the placeholder, and the previous _userId and name text stay as
    /// they were.
    /// </summary>
    public void SetUser(SocialProfile profile)
    {
        if (profile == null)
        {
            UserAvatar.gameObject.SetActive(false);
            DummyAvatar.SetActive(true);
            return;
        }
        _userId = profile.Uid;
        if (NameText != null)
        {
            NameText.Text = (ShowFullName ? profile.Name : profile.FirstName);
            NameText.Commit();
        }
        // The placeholder stays visible until a matching avatar arrives, and for good when the
        // profile has no PictureUrl.
        UserAvatar.gameObject.SetActive(false);
        DummyAvatar.SetActive(true);
        if (_avatarController != null && !string.IsNullOrEmpty(profile.PictureUrl))
        {
            _avatarController.LoadAvatar(profile.PictureUrl, _userId, true);
        }
    }

    public string GetUserId()
    {
        return _userId;
    }

    /// <summary>
    /// Every element listens to the same controller event and so receives every loaded avatar; the
    /// id comparison keeps only the one for this element's user.
    /// </summary>
    private void OnAvatarLoaded(LoadedAvatarData data)
    {
        if (string.IsNullOrEmpty(_userId))
        {
            return;
        }

        if (data != null && data.Texture != null && data.Id == _userId)
        {
            // Texture pixels are divided by 1.4 to get sprite units, so a 140 by 140 texture
            // becomes a sprite 100 units wide, centred on its pivot.
            const float PIXELS_PER_UNIT = 1.4f;
            var rect = new Rect(0f, 0f, data.Texture.width, data.Texture.height);
            var pivot = new Vector2(0.5f, 0.5f);
            UserAvatar.sprite = Sprite.Create(data.Texture, rect, pivot, PIXELS_PER_UNIT);
            UserAvatar.gameObject.SetActive(true);
            DummyAvatar.SetActive(false);
            _avatarLoaded = true;
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
