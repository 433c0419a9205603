/*
 * Shows the coin count on the top panel. Awake subscribes to coin changes and registers the click
 * handler that opens the bank, Start writes the current count, and OnDestroy undoes both
 * registrations.
 */
using Coins;
using TopPanels.Coins.Events;
using UnityEngine;
using Windows;
using Windows.Bank;
using Zenject;
using Currency;

namespace TopPanels.Coins {
	public class CoinsPanelController : TopPanelController {
		[Inject]
		private readonly ICoinsController _coinsController;
		[SerializeField]
		private TextMeshController _coins;

		private void UpdateCoins(int value) {
			_coins.SetText(value.ToString());
		}

		/// <summary>
		/// Publishes the click event, which the registered handler turns into the bank window.
		/// </summary>
		private void BankButtonClick() {
			EventPublisher.Publish(new CoinsPanelClickEvent());
		}

		private void Start() {
			UpdateCoins(_coinsController.GetCoinsCount());
		}

		private void Awake() {
			_coinsController.OnCoinsChanged += UpdateCoins;
			
			EventSubscriptions.Add<EventHandlers.CoinsPanelClickEventHandler>();
		}

		private void OnDestroy() {
			_coinsController.OnCoinsChanged -= UpdateCoins;
			
			EventSubscriptions.Remove<EventHandlers.CoinsPanelClickEventHandler>();
		}
	}
}
