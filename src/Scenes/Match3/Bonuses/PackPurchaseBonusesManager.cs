/*
 * BonusesManager variant for bonuses bought in packs. A use is allowed free on the level that
 * unlocks the bonus. Otherwise it takes one from the owned count, and with none left it opens the
 * Bonuses window for that bonus instead of using it. Also defines BonusesPackage, a plain record
 * of a pack's bonus id, price, undiscounted price and count.
 */
using System;
using JetBrains.Annotations;
using Match3.Bonuses;
using Match3.Bonuses.Panels;
using Match3.Bonuses.Panels.Descriptions;
using Match3.Bonuses.Panels.Descriptions.Signals;
using Match3.Bonuses.Panels.Nodes;
using Match3.Bonuses.Panels.Nodes.Sections.Signals;
using Match3.ControlsLocking;
using Match3.Fields.Cells;
using Models.Roots.Players.Resources.Bonuses;
using Models.Roots.Players.Resources.Coins;
using Scenes.Match3.Bonuses.Signals;
using Windows;
using Windows.Bonuses;

namespace Scenes.Match3.Bonuses
{
    public class BonusesPackage
    {
        public readonly BonusId BonusId;
        public readonly int Price;
        public readonly int Count;
        public readonly int PriceWithoutDiscount;

        /// <summary>
        /// The parameter order is price, priceWithoutDiscount, count, which differs from the field
        /// order, so positional calls must follow this order.
        /// </summary>
        public BonusesPackage(BonusId bonusId, int price, int priceWithoutDiscount, int count)
        {
            BonusId = bonusId;
            Price = price;
            Count = count;
            PriceWithoutDiscount = priceWithoutDiscount;
        }
    }

    public class PackPurchaseBonusesManager : BonusesManager
    {

        public PackPurchaseBonusesManager([NotNull] BonusesFactory bonusesFactory, [NotNull] BonusesModel bonusesModel,
            [NotNull] CoinsModel coinsModel, [NotNull] BonusNodeHasBeenClicked bonusNodeHasBeenClicked,
            [NotNull] BonusDescriptionHasBeenClicked bonusDescriptionHasBeenClicked,
            [NotNull] BonusesPanel bonusesPanel, [NotNull] IBonusDescription bonusDescription,
            [NotNull] BonusNodeHasBeenSelected bonusNodeHasBeenSelected,
            [NotNull] BonusStartedBeingUsed bonusStartedBeingUsed,
            [NotNull] BonusNodeHasBeenUnselected bonusNodeHasBeenUnselected,
            [NotNull] BonusDescriptionUseButtonHasBeenClicked bonusDescriptionUseButtonHasBeenClicked,
            [NotNull] UseSelectedBonus useSelectedBonus) : base(bonusesFactory, bonusesModel, coinsModel,
            bonusNodeHasBeenClicked, bonusDescriptionHasBeenClicked, bonusesPanel, bonusDescription,
            bonusNodeHasBeenSelected, bonusStartedBeingUsed, bonusNodeHasBeenUnselected,
            bonusDescriptionUseButtonHasBeenClicked, useSelectedBonus)
        {
        }

        public override void UseBonus(BonusId bonusId, Cell cell, Action onComplete)
        {
            // Reads LevelInfo from _match3Params, so Initialize must have run before the first
            // use.
            bool free = IsFree(bonusId, _match3Params.LevelInfo);
            if (free)
                UseBonusImpl(bonusId, cell, onComplete);
            else if (_bonusesModel[bonusId] > 0)
            {
                // The count is decremented before the bonus starts, not in its completion
                // callback.
                _bonusesModel[bonusId]--;
                UseBonusImpl(bonusId, cell, onComplete);
            }
            else
                WindowsManager.OpenWindow(WindowId.Bonuses, new BonusesWindowParams(bonusId));
        }

        /// <summary>
        /// Clicks are ignored while any lock source is active, including the one held while a bonus
        /// runs. Selection checks only the owned count, not IsFree, so a bonus with a count of zero
        /// opens the window even on its unlocking level.
        /// </summary>
        protected override void OnBonusNodeHasBeenClicked(BonusNode bonusNode)
        {
            if (ControlsLocker.IsLocked())
                return;
            if (_bonusesModel[bonusNode.BonusId] > 0)
                SelectBonusNode(bonusNode);
            else
                WindowsManager.OpenWindow(WindowId.Bonuses, new BonusesWindowParams(bonusNode.BonusId));
        }
    }
}
