/*
 * Shows one profile's name and avatar in a list, with an invite button. Init resets the entry to
 * its placeholder, subscribes to the avatar controller and requests the picture. OnAvatarLoaded
 * swaps in the photo only when the loaded id matches this entry, so loads for other ids are
 * ignored.
 */
using System;
using UnityEngine;

public class VKNodeItem : MonoBehaviour
{
	public string ID { get; private set; }
	public TextMeshController Name;
	public Renderer Photo;
	public GameObject Dummy;
	public GameObject Button;
	public GameObject DisabledButton;
	public Action<VKNodeItem> InviteCallback;

	private Avatar.AvatarController _avatarController;
    private bool _isSubscribed;

	void ButtonClick()
	{
		// InviteCallback is called without a null check, so it must be assigned before a click.
		// The button is then disabled, which blocks a second invite.
		InviteCallback(this);
		SetButtonActive(false);
	}

	private bool IsActive = true;

	public void Init(Social.SocialProfile profile, Avatar.AvatarController avatarController, bool isInvited)
	{
		Photo.gameObject.SetActive(false);
		Dummy.SetActive(true);
		_avatarController = avatarController;
		// OnEnable is called by hand because the controller is only known from this point.
		// _isSubscribed stops a later Unity OnEnable from adding the handler twice. ID is set
		// before LoadAvatar, so a load that reports back at once already matches.
		OnEnable();
		ID = profile.Uid;
		_avatarController.LoadAvatar(profile.PictureUrl, profile.Uid, false);
		Name.SetText(profile.FirstName.CutToLength(10) + "\n" + profile.LastName.CutToLength(10));
		SetButtonActive(!isInvited);
	}

	public void SetButtonActive(bool value)
	{
		Button.SetActive(value);
		DisabledButton.SetActive(!value);
	}

	private void OnEnable()
	{
		if (_avatarController != null && !_isSubscribed)
		{
			_isSubscribed = true;
			_avatarController.OnAvatarLoaded += OnAvatarLoaded;
		}
	}

	private void OnDisable()
	{
		if (_avatarController != null && _isSubscribed)
		{
			_isSubscribed = false;
			_avatarController.OnAvatarLoaded -= OnAvatarLoaded;
		}
	}

	private void OnAvatarLoaded(Avatar.LoadedAvatarData avatarData)
	{
		if (avatarData.Texture != null && ID == avatarData.Id)
		{
			Dummy.SetActive(false);
			Photo.gameObject.SetActive(true);
			Photo.material.mainTexture = avatarData.Texture;
		}
	}
}
