/*
 * Base for the panel that describes a selected bonus. Setup fills the icon and owned count; when
 * the player owns none, it shows the single price instead of the count. Show toggles this panel
 * and flips the exit and settings buttons the opposite way, and shows or hides the coins panel
 * under the Bonuses reason. Cancel clicks are forwarded as BonusDescriptionHasBeenClicked. Count
 * changes for the displayed bonus update the count text.
 */
using JetBrains.Annotations;
using Match3.Bonuses.Panels.Descriptions.Signals;
using Models.Roots.Players.Resources.Bonuses;
using Models.Roots.Players.Resources.Bonuses.Signals;
using Scenes.Match3.Bonuses;
using Scenes.Modules.MainControls.Exit;
using Scenes.Modules.MainControls.Settings;
using Scenes.Modules.TopPanels;
using Scenes.Modules.TopPanels.CoinsPanels;
using tk2dRuntime.TileMap;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Match3.Bonuses.Panels.Descriptions
{
    public abstract class BonusDescription : MonoBeh, IBonusDescription
    {
        [SerializeField] [NotNull] protected TextMeshPro _countTextMesh;
        [SerializeField] [NotNull] protected tk2dUIItem _cancelUiItem;
        [SerializeField] [NotNull] protected tk2dSprite _iconSprite;
        [SerializeField] [NotNull] protected TextMeshPro _priceTextMesh;
        [SerializeField] [NotNull] protected GameObject _priceGameObject;
        [SerializeField] [NotNull] protected GameObject _countGameObject;
        [Inject] [NotNull] protected readonly BonusesModel _bonusesModel;
        [Inject] [NotNull] protected readonly ExitButton _exitButton;
        [Inject] [NotNull] protected readonly SettingsButton _settingsButton;
        [Inject] [NotNull] protected readonly CoinsPanel _coinsPanel;
        [Inject] [NotNull] private readonly BonusDescriptionHasBeenClicked _bonusDescriptionHasBeenClicked;
        [Inject] [NotNull] private BonusCountHasBeenChanged _bonusCountHasBeenChanged;
        
        /// <summary>
        /// The id last passed to Setup, used to ignore count changes for other bonuses.
        /// </summary>
        private BonusId _bonusId;

        public virtual void Setup(BonusId bonusId)
        {
            _bonusId = bonusId;
            // The sprite is looked up by the id's lower-cased name, so the sprite collection needs
            // an entry with that name.
            _iconSprite.SetSprite(bonusId.ToString().ToLower());
            int bonusCount = _bonusesModel.GetBonusCount(bonusId);
            _countTextMesh.text = bonusCount.ToString();
            // With a count of 0, the price object shows the single price and the count object
            // hides. With a count of 3, "3" is shown and the price hides.
            bool noCountBonus = bonusCount == 0;
            _priceGameObject.SetActive(noCountBonus);
            _countGameObject.SetActive(!noCountBonus);
            if (noCountBonus)
                _priceTextMesh.text = BonusesConstants.SinglePrices[bonusId].ToString();
        }

        /// <summary>
        /// Exit and settings buttons are the inverse of this panel, so they are hidden while a
        /// description is open.
        /// </summary>
        public virtual void Show(bool value)
        {
            SetActive(value);
            _exitButton.SetActive(!value);
            _settingsButton.SetActive(!value);
            if (value)
                _coinsPanel.Show(ShowReason.Bonuses, true);
            else
                _coinsPanel.Hide(ShowReason.Bonuses, true);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _cancelUiItem.OnClick += OnCancelButtonClick;
            _bonusCountHasBeenChanged += OnBonusCountHasBeenChanged;
            // Starts hidden, which also leaves exit and settings visible and hides the coins panel
            // for the Bonuses reason.
            Show(false);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _cancelUiItem.OnClick -= OnCancelButtonClick;
            _bonusCountHasBeenChanged -= OnBonusCountHasBeenChanged;
        }

        private void OnCancelButtonClick()
        {
            _bonusDescriptionHasBeenClicked.Fire();
        }

        /// <summary>
        /// Only the count text changes here. The price and count visibility chosen in Setup stays
        /// until the next Setup.
        /// </summary>
        private void OnBonusCountHasBeenChanged(BonusId bonusId, int count)
        {
            if (_bonusId != bonusId)
                return;
            _countTextMesh.text = count.ToString();
        }
    }
}
