/*
 * One row of the seasons list. SetSeason reassigns the row to a season index and redraws its
 * number, localized name, level range, stars, lock state and image, and it hides the row when the
 * index is out of range. The press and release handlers publish a click event only when the
 * pointer barely moved and the season differs from the current one.
 */
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Map;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.SeasonsList
{
	public class SeasonSlot : MonoBehaviour
	{
		[Inject]
		private readonly IMapModel _mapModel;

		[SerializeField]
		private TextMeshController _seasonNumber;
		[SerializeField]
		private TextMeshController _seasonName;
		[SerializeField]
		private TextMeshController _levelsText;
		[SerializeField]
		private TextMeshController _starsText;
		[SerializeField]
		private GameObject _lockIcon;
		[SerializeField]
		private BoxCollider _collider;
        [SerializeField]
		private tk2dSprite _seasonImage;
		
		/// <summary>
		/// int.MinValue matches no real season, so a new slot counts as unassigned.
		/// </summary>
		private int _season = int.MinValue;
		private Vector2 _onMouseDownPosition;

		public int Season
		{
			get
			{
				return _season;
			}
		}

		public void SetSeason(int index)
		{
			_season = index;

			if (_season < 0 || _season >= 49)
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);

			// One-digit numbers get a leading zero: index 4 shows 05-, and index 9 shows 10-.
			var seasonNumber = index >= 9 ? (index + 1).ToString() : "0" + (index + 1).ToString();
			_seasonNumber.SetText(seasonNumber + "-");

			// The name key is built from text, so index 0 parses SeasonName1. Enum.Parse throws if
			// no such member exists.
			var seasonName = LanguageController.GetText((LangElement)System.Enum.Parse(typeof(LangElement), "SeasonName" + (index + 1)));
			_seasonName.GetComponent<TextMesh>().characterSize = seasonName.Length >= 12 ? 8 : 11;
			_seasonName.RefreshEffect();
			_seasonName.SetText(seasonName);

			// Twenty levels per season: index 2 shows 41-60.
			var levelsMinBorder = index * 20 + 1;
			_levelsText.SetText(levelsMinBorder + "-" + (levelsMinBorder + 20 - 1));
			_starsText.SetText(UserDataHolder.GetStarsForSeason(index) + "/" + 60);
			// Seasons beyond the opened one are locked, and their collider is disabled so they
			// receive no clicks.
			var isLocked = index > UserDataHolder.GetOpenedLevel().OpenedSeason;
			_lockIcon.SetActive(isLocked);
			_collider.enabled = !isLocked;
            _seasonImage.SetSprite("mobile_" + (index+1).ToString());
			_seasonImage.color = isLocked ? new Color(1, 1, 1, 0.3f) : new Color(1, 1, 1, 1);
		}

		private void OnDown()
		{
			_onMouseDownPosition = (Vector2)Input.mousePosition;
		}

		private void OnClick()
		{
			var delta = Input.mousePosition.ToV2() - _onMouseDownPosition;
			// Adds the horizontal and vertical movement. More than 20 units counts as a drag and
			// publishes nothing.
			var fullDelta = Mathf.Abs(delta.x) + Mathf.Abs(delta.y);

			if (fullDelta <= 20f && _season != _mapModel.CurrentSeason)
				EventPublisher.Publish(new Events.SeasonSlotClicked(_season));
		}
	}
}
