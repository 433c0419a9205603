/*
 * One row of the seasons list scroll. Setup fills in the season number, localized name, level
 * range, star count and background image, and locks the row when the season lies past the player's
 * progress point. Presses are tracked by hand: OnDown records the pointer position, and OnRelease
 * fires SlotHasBeenClicked only if the pointer moved less than 30 pixels, so a drag is not taken
 * as a tap. Locked rows disable their collider and dim their image.
 */
using Localizations;
using Models.Roots.Players.Progress.Main;
using Configs;
using TMPro;
using Utils.Extensions;
using Utils.UI.Scrolls.Infinite;
using UnityEngine;
using Zenject;
using System;
using Config = Configs.Config;
using Windows.SeasonsList.Slots.Signals;

namespace Windows.SeasonsList.Slots
{
    public class SeasonSlot : InfiniteScrollSlot
    {
        [Inject] private readonly MainProgressModel _mainProgressModel;
        [Inject] private readonly SlotHasBeenClicked _slotHasBeenClicked;
        
        [SerializeField] private TextMeshPro _seasonNumberTextMesh;
        [SerializeField] private TextMeshPro _seasonNameTextMesh;
        [SerializeField] private TextMeshPro _levelsTextMesh;
        [SerializeField] private TextMeshPro _starsTextMesh;
        [SerializeField] private tk2dSprite _seasonImageSprite;
        [SerializeField] private GameObject _lockerGameObject;
        [SerializeField] private BoxCollider _collider;
        [SerializeField] private tk2dUIItem _uiItem;
        
        private bool _isDown;
        private Vector2 _downPosition;

        public SeasonSlotData Data { get; private set; }

        public override void Setup(object data)
        {
            Data = (SeasonSlotData) data;
            // Season numbers are zero-based but displayed one-based with two digits: season 0
            // shows 01, season 8 shows 09 and season 9 shows 10.
            var seasonNumberString = Data.SeasonNumber >= 9 ? (Data.SeasonNumber + 1).ToString() : "0" + (Data.SeasonNumber + 1);
            _seasonNumberTextMesh.text = seasonNumberString + "-";
            var seasonNameString = Localization.GetString(
                (LocalizationStringId) Enum.Parse(typeof(LocalizationStringId), "SeasonName" + (Data.SeasonNumber + 1)));
            _seasonNameTextMesh.SetText(seasonNameString);
            // Each season spans 20 levels, so season 2 shows levels 41-60.
            var levelsCount = Data.SeasonNumber * 20;
            var firstLevelNumber = levelsCount + 1;
            var lastLevelNumber = levelsCount + 20;
            _levelsTextMesh.text = Localization.GetString(LocalizationStringId.SeasonsListWindowLevels) + " " +
                                   firstLevelNumber + "-" + lastLevelNumber;
            // Stars are shown against a fixed maximum of 60.
            _starsTextMesh.text = _mainProgressModel.GetStarsForSeason(Data.SeasonNumber) + "/" + 60;
            var progress = _mainProgressModel.GetProgressPoint();
            // Any season after the one at the player's current progress point is locked, and its
            // collider is turned off so it can't be pressed.
            var isLocked = Data.SeasonNumber > progress.SeasonNumber;
            _lockerGameObject.SetActive(isLocked);
            _collider.enabled = !isLocked;
            // The image comes from the graphics season number given by the map backgrounds config,
            // not directly from the season number, and the sprite name is one-based.
            var graphicsSeasonNumber = Config.AssetBundles.MapBackgrounds.GetGraphicsSeasonNumber(Data.SeasonNumber);
            _seasonImageSprite.SetSprite("mobile_" + (graphicsSeasonNumber + 1));
            _seasonImageSprite.color = isLocked ? new Color(1f, 1f, 1f, 0.3f) : new Color(1, 1, 1, 1);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _uiItem.OnDown += OnDown;
            _uiItem.OnRelease += OnRelease;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnDown -= OnDown;
            _uiItem.OnRelease -= OnRelease;
        }

        private void OnDown()
        {
            _isDown = true;
            _downPosition = Input.mousePosition;
        }

        private void OnRelease()
        {
            // A release without a matching press on this slot is ignored, and the flag is cleared
            // so that one press yields at most one click.
            if (!_isDown) return;
            _isDown = false;
            var upPosition = Input.mousePosition.ToV2();
            var deltaMagnitude = (upPosition - _downPosition).magnitude;
            // A release under 30 pixels from the press counts as a tap; any larger movement is
            // ignored.
            if(deltaMagnitude < 30f)
                _slotHasBeenClicked.Fire(this);
        }
    }
}
