/*
 * Adds an aiming step for the metaworld to the single-game bonus flow. Selecting a bonus sets the
 * target selector's type and highlights the item nearest the field centre. While the selector is
 * active, targetable-item clicked or entered events and UseBonusOnItem calls only move the
 * highlight and do not spend the bonus. The bonus is spent once UseMetaworldBonusOnItem turns the
 * selector off and calls UseBonusOnItem again with the highlighted item. Unselecting hides the
 * highlights.
 */
using System;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Game.Bonuses.EventHandlers;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Game;
using Mitaro.TreasureHunters.Game.Mixing;
using Mitaro.TreasureHunters.Game.Signals;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.BuyBonus;

namespace Mitaro.TreasureHunters.Game.Bonuses
{
	public class MetaworldGameBonusesController : SingleGameBonusesController
	{
		readonly IBonusTargetSelector _bonusTargetSelector;
		TargetableItemClicked _targetableItemClicked;
		TargetableItemEntered _targetableItemEntered;

		public MetaworldGameBonusesController(GameBonusesView view, 
											 IDamageController damageController, 
											 GameController gameController,
											 IFieldModel fieldModel,
											 ItemsPriority itemsPriority,
											 IMixFieldController mixFieldController,
											 SceneParamsRepository sceneParamsRepository,
											 IWindowsController windowsController,
											 IMainAnalyticsController mainAnalyticsController,
											 IBonusPanel bonusPanel,
											 IBonusesController bonusesController,
											 ICoinsController coinsController,
											 IBonusTargetSelector bonusTargetSelector,
											 TargetableItemClicked targetableItemClicked, 
										     TargetableItemEntered targetableItemEntered)
			: base(view, damageController, gameController, fieldModel, itemsPriority, mixFieldController, sceneParamsRepository, windowsController, mainAnalyticsController, bonusPanel, bonusesController, coinsController)
		{
			_bonusTargetSelector = bonusTargetSelector;
			_targetableItemClicked = targetableItemClicked;
			_targetableItemEntered = targetableItemEntered;
		}
		public override void Initialize()
		{
			base.Initialize();
			// Both signals feed one handler, so an entered item moves the highlight exactly as a
			// clicked one does.
			_targetableItemClicked.Event += TargetableItemClicked;
			_targetableItemEntered.Event += TargetableItemClicked;
			
			// Registers the UseMetaworldBonusOnItem handler for this controller's lifetime;
			// Dispose removes it again.
			EventSubscriptions.Add<UseMetaworldBonusOnItem>();
		}
		public override void Dispose()
		{
			base.Dispose();
			_targetableItemClicked.Event -= TargetableItemClicked;
			_targetableItemEntered.Event -= TargetableItemClicked;
			
			EventSubscriptions.Remove<UseMetaworldBonusOnItem>();
		}
		public override void SelectBonus(BonusType bonusType)
		{
			base.SelectBonus(bonusType);
			_bonusTargetSelector.SetBonusType(bonusType);
			_bonusTargetSelector.SelectCentralItem();
		}
		public override void UnselectBonus()
		{
			base.UnselectBonus();
			_bonusTargetSelector.TurnOff();
		}
		public override void UseBonusOnItem(BaseItem item, Action callback, UseBonusCallReason callReason)
		{
			// An active selector means the player is still aiming, so this call only moves the
			// highlight to the new item.
			if (_bonusTargetSelector.IsActive())
			{
				_bonusTargetSelector.Select(item);
				return;
			}
			base.UseBonusOnItem(item, callback, callReason);
		}
		protected override void OnBankWindowClosed()
		{
			base.OnBankWindowClosed();
			// The bank window opens from the base class when coins run short, after the selector
			// was turned off. Select turns it back on and redraws the highlight on the same item,
			// so the player aims again.
			_bonusTargetSelector.Select(_bonusTargetSelector.GetCurrentItem());
		}

		void TargetableItemClicked(BaseItem item)
		{
			// Items are ignored while no bonus is being aimed.
			if (!_bonusTargetSelector.IsActive())
			{
				return;
			}
			_bonusTargetSelector.Select(item);
		}
	}
}
