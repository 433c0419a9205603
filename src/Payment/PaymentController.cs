/*
 * Joins the shop controller to the rest of the game. It starts purchases, answers price and reward
 * queries, and turns shop callbacks into game events, rewards, windows and its own
 * OnPurchaseFinished event. Initialize registers four event handlers and attaches to five shop
 * events, and Dispose removes the same set, so the two lists must stay matched. Price queries
 * prefer live store values and fall back to defaults. Each purchase-outcome callback ends by
 * raising OnPurchaseFinished, with true only for a success.
 */
using System;
using System.Collections.Generic;

using Bonuses;
using Payment.Events;
using Rewards;
using Windows;
using Windows.PurchaseFailed;
using Zenject;

namespace Payment
{
		public class PaymentController : IInitializable, IDisposable, IPaymentController
		{
				private readonly PaymentView _view;
				private readonly IWindowsController _windowsController;
				private readonly IShopController _shopController;
				private readonly IBonusesController _bonusesController;
				private readonly IRewardsController _rewardsController;

				private const string OPEN_IAB = "open_iab";

				public event Action<bool, bool> OnQueryInventoryFinished;
				public event Action<bool> OnPurchaseFinished;

				public PaymentController( PaymentView view, IShopController shopController, IWindowsController windowsController, IBonusesController bonusesController, IRewardsController rewardsController )
				{
						_view = view;
						_shopController = shopController;
						_windowsController = windowsController;
						_bonusesController = bonusesController;
						_rewardsController = rewardsController;
				}

				public void Initialize()
				{
						EventSubscriptions.Add<EventHandlers.SendAnalyticsTransaction>();
						EventSubscriptions.Add<EventHandlers.GenerateSignalItemForFailedPurchase>();
						EventSubscriptions.Add<EventHandlers.GenerateSignalItemForSuccededPurchase>();
						EventSubscriptions.Add<EventHandlers.SendAnalyticsForPaymentCheckFinished>();

						// TryInit is called before the shop handlers below are attached.
						_shopController.TryInit();
						_shopController.OnItemPurchaseSucceded += onItemPurchaseSucceded;
						_shopController.OnItemPurchaseFailed += onItemPurchaseFailed;
						_shopController.OnItemCheckFailed += onItemCheckFailed;
						_shopController.OnItemConsumePurchaseFailed += onItemConsumePurchaseFailed;
						_shopController.OnQueryInventoryFinished += onQueryInventoryFinished;
				}

				public void Dispose()
				{
						EventSubscriptions.Remove<EventHandlers.SendAnalyticsTransaction>();
						EventSubscriptions.Remove<EventHandlers.GenerateSignalItemForFailedPurchase>();
						EventSubscriptions.Remove<EventHandlers.GenerateSignalItemForSuccededPurchase>();
						EventSubscriptions.Remove<EventHandlers.SendAnalyticsForPaymentCheckFinished>();

						_shopController.OnItemPurchaseSucceded -= onItemPurchaseSucceded;
						_shopController.OnItemPurchaseFailed -= onItemPurchaseFailed;
						_shopController.OnItemCheckFailed -= onItemCheckFailed;
						_shopController.OnItemConsumePurchaseFailed -= onItemConsumePurchaseFailed;
						_shopController.OnQueryInventoryFinished -= onQueryInventoryFinished;
				}

				public void TryInit()
				{
						_shopController.TryInit();
				}

				public bool RestorePurchases()
				{
						return _shopController.RestorePurchases();
				}

				public void PurchaseItem( ShopItemType type )
				{
						// The start event is published before the shop is asked, so listeners see
						// it ahead of any result.
						EventPublisher.Publish( new ItemPurchaseStarted( type ) );
						_shopController.PurchaseItem( type );
				}

				public string GetPriceForPackage( ShopItemType type )
				{
						var price = _shopController.GetPriceForItem( type );
						// A null or empty store price string falls back to the default price
						// string.
						if ( !string.IsNullOrEmpty( price ) )
						{
								return price;
						}
						return _shopController.GetDefaultPriceForItem( type );
				}

				public string GetCurrencyCodeForPackage( ShopItemType type )
				{
						var price = _shopController.GetCurrencyCodeForItem( type );
						if ( !string.IsNullOrEmpty( price ) )
						{
								return price;
						}
						return _shopController.GetDefaultCurrencyCodeForItem( type );
				}

				/// <summary>
				/// Returns the store price value when it is positive and the default value only
				/// otherwise.
				/// </summary>
				public double GetDefaultPrice( ShopItemType type )
				{
						var price = _shopController.GetPriceValueForItem( type );
						if ( price > 0 )
						{
								return price;
						}
						return _shopController.GetDefaultPriceValueForItem( type );
				}

				public double GetPriceValueForPackage( ShopItemType type )
				{
						var price = _shopController.GetPriceValueForItem( type );
						if ( price > 0 )
						{
								return price;
						}
						// GetDefaultPrice checks the store value again, so the result is the store
						// value when positive and the default value otherwise.
						return GetDefaultPrice( type );
				}

				public double GetOldPrice( ShopItemType type )
				{
						// Scales the first coin package's price: 0.99 with CoinsPackage3 gives
						// 9.90, and any other type keeps factor 1 and returns that price
						// unchanged.
						var factor = 1;
						switch ( type )
						{
								case ShopItemType.CoinsPackage2:
										factor = 5;
										break;
								case ShopItemType.CoinsPackage3:
										factor = 10;
										break;
								case ShopItemType.CoinsPackage4:
										factor = 15;
										break;
						}
						return GetPriceValueForPackage( ShopItemType.CoinsPackage1 ) * factor;
				}

				public Dictionary<RewardType, int> GetRewardsForShopItemType( ShopItemType type )
				{
						return _shopController.GetRewardForPurchase( type );
				}

				public int GetRewardCountForShopItemType( ShopItemType shopItemType, RewardType rewardType )
				{
						var rewards = GetRewardsForShopItemType( shopItemType );
						// A reward type absent from the purchase counts as 0.
						if ( !rewards.ContainsKey( rewardType ) )
						{
								return 0;
						}
						return rewards[ rewardType ];
				}

				public int GetRewardsCountForShopItemType( ShopItemType shopItemType, List<RewardType> rewardTypes )
				{
						var count = 0;
						// A type listed twice is counted twice.
						rewardTypes.ForEach( t => count += GetRewardCountForShopItemType( shopItemType, t ) );
						return count;
				}

				public float GetOldPriceValueForPackage( ShopItemType type )
				{
						// Multiplies the shop's factor by the current price, so factor 2 and 4.99
						// give 9.98, narrowed to float.
						return _shopController.GetOldPriceFactorForItem( type ) * (float)GetPriceValueForPackage( type );
				}

				public string GetFormattedPriceForPackage( ShopItemType shopType )
				{
						// For example, 4.5 and USD give 4.50 USD, with the decimal separator taken
						// from the current culture.
						return GetPriceValueForPackage( shopType ).ToString( "0.00" ) + " " + GetCurrencyCodeForPackage( shopType );
				}

				public string GetFormattedOldPriceForPackage( ShopItemType shopType )
				{
						return GetOldPriceValueForPackage( shopType ).ToString( "0.00" ) + " " + GetCurrencyCodeForPackage( shopType );
				}

				private void onItemPurchaseFailed( ShopItemType shopType )
				{
						EventPublisher.Publish( new ItemPurchaseFailed( shopType ) );
						FireOnPurchaseFinished( false );
				}

				private void onItemPurchaseSucceded( PurchaseData purchaseData )
				{
						// Rewards are applied before the event, the sound and the save, so
						// WriteUserData runs with them in place.
						_rewardsController.ConsumeRewards( _shopController.GetRewardForPurchase( purchaseData.Type ) );

						EventPublisher.Publish( new ItemPurchaseSucceded( purchaseData ) );
						Sound.SoundPlayer.Play( Sound.SoundType.Buy );
						UserDataHolder.WriteUserData();

						FireOnPurchaseFinished( true );
				}

				private void onQueryInventoryFinished( bool isSuccess, bool atLeastOneHasBeenSentForCheck )
				{
						// Forwards the shop's two flags unchanged.
						if ( OnQueryInventoryFinished != null )
						{
								OnQueryInventoryFinished( isSuccess, atLeastOneHasBeenSentForCheck );
						}
				}

				private void onItemCheckFailed( PurchaseData obj )
				{
						// Opens the purchase-failed window with the purchase data before reporting
						// failure.
						_windowsController.OpenWindow( WindowType.PurchaseFailed, new PurchaseFailedWindowParams( obj ) );
						FireOnPurchaseFinished( false );
				}

				private void onItemConsumePurchaseFailed( string error, OnePF.Purchase purchase, ShopItemType shopType )
				{
						// Only reports failure: no event is published and the error text is not
						// used.
						FireOnPurchaseFinished( false );
				}

				private void FireOnPurchaseFinished( bool isSuccess )
				{
						if ( OnPurchaseFinished != null )
						{
								OnPurchaseFinished( isSuccess );
						}
				}
		}
}
