/*
 * A top panel that shows the player's coin count, keeps it current through the coins-changed
 * signal, and opens the coin shop when tapped. Dispose undoes the subscriptions made in
 * Initialize.
 */
using Models.Roots.Players.Payments;
using Models.Roots.Players.Resources.Coins;
using Scenes.Modules.TopPanels.CoinsPanels.Signals;
using Scenes.Shared;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Windows;
using Windows.CoinsShop;
using Zenject;

namespace Scenes.Modules.TopPanels.CoinsPanels
{
	public class CoinsPanel : TopPanel
	{
		[Inject] private CoinsModel _coinsModel;
		[Inject] private CoinsCountHasBeenChanged _coinsCountHasBeenChanged;

		[SerializeField] private TextMeshPro _coinsTextMesh;
		[SerializeField] private tk2dUIItem _uiItem;

		protected override void Initialize()
		{
			base.Initialize();

			_uiItem.OnClick += OnClick;

			_coinsCountHasBeenChanged += OnCoinsCountHasBeenChanged;

			// Shows the current count at once, because the signal only delivers changes. The model
			// value is cast to int.
			SetCount((int) _coinsModel.CoinsCount);
		}

		protected override void Dispose()
		{
			base.Dispose();

			_uiItem.OnClick -= OnClick;

			_coinsCountHasBeenChanged -= OnCoinsCountHasBeenChanged;
		}

		private void OnCoinsCountHasBeenChanged(int fromCount, int toCount)
		{
			SetCount(toCount);
		}

		private void SetCount(int count)
		{
			_coinsTextMesh.text = count.ToString();
		}

		/// <summary>
		/// The shop opens with a transaction context whose purchase reason is Self.
		/// </summary>
		private static void OnClick()
		{
			WindowsManager.OpenWindow(WindowId.CoinsShop, new CoinsShopWindowParams(new TransactionContext(CoinsPurchaseReason.Self)));
		}
	}
}
