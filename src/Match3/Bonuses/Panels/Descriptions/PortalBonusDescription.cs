/*
 * Portal description that adds a use button. Clicks on it fire
 * BonusDescriptionUseButtonHasBeenClicked, which BonusesManager turns into UseSelectedBonus. The
 * button handler is added after the base subscriptions and removed on Dispose.
 */
using JetBrains.Annotations;
using Match3.Bonuses.Panels.Descriptions.Signals;
using tk2dRuntime.TileMap;
using UnityEngine;
using Zenject;

namespace Match3.Bonuses.Panels.Descriptions
{
    public class PortalBonusDescription : BonusDescription
    {
        [Inject] [NotNull] private readonly BonusDescriptionUseButtonHasBeenClicked
            _bonusDescriptionUseButtonHasBeenClicked;

        [UsedImplicitly] [SerializeField] [NotNull] private tk2dUIItem _useButtonUiItem;

        protected override void Initialize()
        {
            base.Initialize();
            _useButtonUiItem.OnClick += OnUseButtonClick;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _useButtonUiItem.OnClick -= OnUseButtonClick;
        }

        private void OnUseButtonClick()
        {
            _bonusDescriptionUseButtonHasBeenClicked.Fire();
        }
    }
}
