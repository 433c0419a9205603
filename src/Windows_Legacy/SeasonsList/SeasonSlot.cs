/*
 * Displays one season in the seasons list and turns a press-and-release into a click. SetSeason
 * fills the number, localized name, level range, star count, image and locked state for a
 * zero-based season index. It hides the slot for any index outside 0 to 61. OnRelease publishes
 * SeasonSlotClicked when the pointer moved only a little vertically since OnDown and the season is
 * not the map's current one.
 */
using Map_Legacy;
using UnityEngine;
using Utils.Extensions;
using Windows_Legacy.SeasonsList.Events;
using Zenject;

namespace Windows_Legacy.SeasonsList
{
    public class SeasonSlot : MonoBehaviour
    {
        [Inject] private readonly IMapModel _mapModel;

        [SerializeField] private TextMeshController _seasonNumber;
        [SerializeField] private TextMeshController _seasonName;
        [SerializeField] private TextMeshController _levelsText;
        [SerializeField] private TextMeshController _starsText;
        [SerializeField] private GameObject _lockIcon;
        [SerializeField] private BoxCollider _collider;
        [SerializeField] private tk2dSprite _seasonImage;

        private Vector2 _onMouseDownPosition;
        private bool _isMouseDown;

        /// <summary>
        /// int.MinValue marks a slot with no season yet; the seasons list window reassigns any slot
        /// whose season is outside its visible set.
        /// </summary>
        private int _season = int.MinValue;

        public int Season => _season;

        public void SetSeason(int index)
        {
            _season = index;

            if (_season < 0 || _season >= 62)
            {
                gameObject.SetActive(false);
                return;
            }
            else
            {
                gameObject.SetActive(true);
            }

            // Numbers are one-based and padded to two digits, so index 3 shows 04- and index 9
            // shows 10-.
            var number = index >= 9 ? (index + 1).ToString() : "0" + (index + 1);
            _seasonNumber.SetText(number + "-");

            // Enum.Parse needs a SeasonName member for every one-based season number up to 62;
            // otherwise it throws.
            var name = Languages.Localization.GetText((Languages.LocalizationStringId) System.Enum.Parse(typeof(Languages.LocalizationStringId), "SeasonName" + (index + 1)));
            
            _seasonName.GetComponent<TextMesh>().characterSize = name.Length >= 12 ? 8 : 11;
            _seasonName.RefreshEffect();
            _seasonName.SetText(name);

            // Each season spans 20 levels, so index 2 shows 41-60.
            var startLevel = index * 20 + 1;
            _levelsText.SetText(Languages.Localization.GetText(Languages.LocalizationStringId.SeasonsListWindowLevels) + " " + startLevel + "-" + (startLevel + 20 - 1));

            _starsText.SetText(Models.Model.Root.Player.Progress.MainProgress.GetStarsForSeason(index) + "/" + 60);

            var progressPoint = Models.Model.Root.Player.Progress.MainProgress.GetProgressPoint();
            // Seasons past the player's progress season are locked: the collider is disabled so
            // they cannot be pressed, and the image is drawn at 30 percent alpha.
            var isLock = index > progressPoint.SeasonNumber;

            _lockIcon.SetActive(isLock);
            _collider.enabled = !isLock;

            _seasonImage.SetSprite("mobile_" + (index + 1));
            _seasonImage.color = isLock ? new Color(1, 1, 1, 0.3f) : new Color(1, 1, 1, 1);
        }

        private void OnDown()
        {
            _onMouseDownPosition = Input.mousePosition;
            _isMouseDown = true;
        }

        private void OnRelease()
        {
            if (!_isMouseDown)
            {
                return;
            }

            _isMouseDown = false;

            var clickDirection = (Input.mousePosition.ToV2() - _onMouseDownPosition);

            var clampDirection = Mathf.Abs(clickDirection.y);

            // Only vertical movement counts. A release within 20 pixels of the press height is a
            // click, and a longer drag is treated as scrolling; horizontal movement is ignored.
            if (clampDirection <= 20 && _season != _mapModel.CurrentSeason)
            {
                EventPublisher.Publish(new SeasonSlotClicked(_season));
            }
        }

    }
}
