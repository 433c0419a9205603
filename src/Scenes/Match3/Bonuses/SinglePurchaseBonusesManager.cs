/*
 * Charges for each booster use at the moment it is used, with no stock of boosters drawn on.
 * UseBonus lets a free booster through at no cost. Otherwise it subtracts the booster's single
 * price from the coin balance when the balance covers it. When it doesn't, it opens the coins shop
 * with that price and a bonuses reason as the transaction context. The constructor only hands its
 * models, signals, panel and description to BonusesManager, whose fields the overrides then read.
 * Node clicks select a node only while the controls are unlocked.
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
using Models.Roots.Players.Payments;
using Models.Roots.Players.Resources.Bonuses;
using Models.Roots.Players.Resources.Coins;
using Scenes.Match3.Bonuses.Signals;
using Windows;
using Windows.CoinsShop;

namespace Scenes.Match3.Bonuses
{
    /// <summary>
    /// Booster manager where each use is bought for its single price in coins (portal levels, and
    /// players of the Russian language); short of coins, the coins shop opens.
    /// </summary>
    public class SinglePurchaseBonusesManager : BonusesManager
    {
        public SinglePurchaseBonusesManager([NotNull] BonusesFactory bonusesFactory, [NotNull] BonusesModel bonusesModel,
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

        /// <summary>
        /// When coins fall short, neither UseBonusImpl nor onComplete runs on this path, so a
        /// caller waiting on onComplete gets no call from here.
        /// </summary>
        public override void UseBonus(BonusId bonusId, Cell cell, Action onComplete)
        {
            if (IsFree(bonusId, _match3Params.LevelInfo))
            {
                UseBonusImpl(bonusId, cell, onComplete);
                return;
            }

            // For example, a price of 30 with 45 coins leaves 15 and uses the bonus; with 29
            // coins, the balance is untouched and the shop opens.
            var price = BonusesConstants.SinglePrices[bonusId];
            if (_coinsModel.CoinsCount >= price)
            {
                // The coins are taken before UseBonusImpl starts, so the balance already shows the
                // purchase while the bonus acts.
                _coinsModel.CoinsCount -= price;
                UseBonusImpl(bonusId, cell, onComplete);
            }
            else
                WindowsManager.OpenWindow(WindowId.CoinsShop,
                    new CoinsShopWindowParams(new TransactionContext(CoinsPurchaseReason.ForBonuses, price)));
        }

        protected override void OnBonusNodeHasBeenClicked(BonusNode bonusNode)
        {
            // A click during a lock is dropped, not queued, so the player has to click again once
            // the controls are free.
            if (ControlsLocker.IsLocked())
                return;

            SelectBonusNode(bonusNode);
        }
    }
}
