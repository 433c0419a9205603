/*
 * Shows one leaderboard slot: score, avatar, and in the FromLevelStartAndWinWindows mode also its
 * place, a shortened name and player or friend graphics. The PostInject method must set the avatar
 * and social controllers before the data Initialize runs, because that method uses both at once.
 * Avatars load asynchronously: the slot listens to OnAvatarLoaded, applies only the texture with
 * its own Id, then unsubscribes, and OnDisable also unsubscribes.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using System.Linq;


public class TopPerson : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// Longer names are cut to nine characters plus "...", so "ABCDEFGHIJK" becomes "ABCDEFGHI...",
	/// while a nine-character name is kept whole.
	/// </summary>
	private const int MAX_NAME_LENGTH = 9;
	[SerializeField]
	TopPersonMode _mode;
	[SerializeField]
	Renderer _photo;
	[SerializeField]
	tk2dSprite _dummy;
	[SerializeField]
	TextMeshController _score;
	[SerializeField]
	TextMeshController _place;
	[SerializeField]
	TextMesh _placeTextMesh;
	[SerializeField]
	GameObject _placeGroup;
	[SerializeField]
	TextMeshController _name;
	[SerializeField]
	tk2dSprite _placeSprite;
	[SerializeField]
	tk2dSprite _border;
	[SerializeField]
	List<SlotGraphicsData> _graphicsData = new List<SlotGraphicsData>();

	AvatarController _avatarController;
	ISocialController _socialController;
	TopPersonData _topPersonData;
	int _index;
	#endregion
	#region Properties

	public int Index { get { return _index; } }

	#endregion
	[Serializable]
	class SlotGraphicsData
	{
		public bool IsPlayer;
		public string BorderSpriteName;
		public Color PositionTextColor;
		public string PositionBackSpriteName;
	}

	/// <summary>
	/// Инициализация игроков панели
	/// </summary>
	/// <param name="index">Позиция в топе</param>
	/// <param name="data"></param>
	public void Initialize(int index, TopPersonData data)
	{
		_index = index;
		_topPersonData = data;

		// Subscribes even when the default avatar is shown, because the handler ignores avatars
		// whose Id does not match.
		_avatarController.OnAvatarLoaded += OnAvatarLoaded;
		_score.SetText(data.Score.ToString());
		// Any one condition selects the default avatar; Contains is case-sensitive, so ".GIF" does
		// not match.
		var setDefaultAvatar = !_socialController.IsLogined() || //Не заялинены или нет данных
			Application.internetReachability == NetworkReachability.NotReachable || //Нет или плохой инет
			string.IsNullOrEmpty(data.PictureUrl) || //Некорректный URL
			data.PictureUrl.Contains(".gif"); //Аватары в формате не гифок
		_photo.gameObject.SetActive(!setDefaultAvatar);
		_dummy.gameObject.SetActive(setDefaultAvatar);
		if (setDefaultAvatar)
		{
			var defaultAvatarId = "avatar_man";
			_dummy.SetSprite(defaultAvatarId);
		}
		else if (!string.IsNullOrEmpty(data.PictureUrl))
		{
			// The texture arrives later through OnAvatarLoaded.
			_avatarController.LoadAvatar(data.PictureUrl, data.Id, true);
		}

		switch (_mode)
		{
			case TopPersonMode.FromLevelStartAndWinWindows:
				if (_placeGroup != null)
				{
					// The place group is shown only for indices 0 to 2, the top three.
					_placeGroup.SetActive(index < 3);
				}
				var isPlayer = data.PersonType == TopPersonType.Player;
				var graphicsData = _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
				// Places are one-based, so index 0 shows 1.
				_place.SetText((index + 1).ToString());
				_placeTextMesh.color = graphicsData.PositionTextColor;
				if (!string.IsNullOrEmpty(data.Name))
				{
					var name = data.Name.Length <= MAX_NAME_LENGTH ? data.Name : data.Name.Remove(MAX_NAME_LENGTH) + "...";
					_name.SetText(name);
				}
				else
				{
					_name.SetText(string.Empty);
				}
				_placeSprite.SetSprite(graphicsData.PositionBackSpriteName);
				_border.SetSprite(graphicsData.BorderSpriteName);
				break;
		}
	}

	/// <summary>
	/// Получение нужных компонентов
	/// </summary>
	/// <param name="avatarController"></param>
	/// <param name="socialController"></param>
	[PostInject]
	public void Initialize(AvatarController avatarController, ISocialController socialController)
	{
		_avatarController = avatarController;
		_socialController = socialController;
	}


	private SlotGraphicsData GetGraphicsData(bool isPlayer)
	{
		return _graphicsData.FirstOrDefault(c => c.IsPlayer == isPlayer);
	}

	#region Callbacks

	void OnAvatarLoaded(LoadedAvatarData avatarData)
	{
		// The avatar event is shared by all slots, so avatars loaded for other people are skipped.
		if (avatarData.Id != _topPersonData.Id)
			return;
		if (_photo == null)
			return;
		_photo.enabled = true;
		_photo.material.mainTexture = avatarData.Texture;
		// Unsubscribes after its own avatar arrives, so later loads cannot replace it.
		_avatarController.OnAvatarLoaded -= OnAvatarLoaded;
	}

	void OnDisable()
	{
		if (_avatarController != null)
		{
			_avatarController.OnAvatarLoaded -= OnAvatarLoaded;
		}
	}

	#endregion
}


public class TopPersonData
{
	public string Id;
	public string Name;
	public string PictureUrl;
	public int Score;
	public TopPersonType PersonType;

	public TopPersonData()
	{

	}

	public TopPersonData(string id)
	{
		Id = id;
	}
}
