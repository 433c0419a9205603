/*
 * Contract with one parameterless send method per gameplay analytics event. The events cover game
 * start, each way a game can end, item use, ways to get extra moves, blocker purchases and coin
 * transactions. Callers pick the event by calling its method and pass no data, so any event detail
 * must come from the implementation.
 */
namespace Mitaro.TreasureHunters.Analytics.NorneRio
{
	public interface INorneRioAnalyticsController
	{
		void SendStartGameEvent();

		void SendEndGameWinEvent();
		
		void SendEndGameExitEvent();

		void SendEndGameLoseEndMovesEvent();
		
		void SendEndGameLoseLostTargetBirdEvent();
		
		void SendEndGameLoseLostTargetPetardEvent();
		
		void SendEndGameLoseFieldCapturedYetisEvent();
		
		void SendEndGameLoseFieldCapturedQuickSandEvent();
		
		void SendEndGameLoseFieldCapturedSnake();
		
		void SendUseItemWhirl();
		
		void SendUseItemHat();
		
		void SendUseItemWand();
		
		void SendUseItemCannon();
		
		void SendUseItemStorm();
		
		void SendGetExtraMovesPurchase();
		
		void SendGetExtraMovesInvitation();
		
		void SendGetExtraMovesPaidAd();

		void SendBlockerPurchaseYetis();
		
		void SendBlockerPurchaseQuickSand();
		
		void SendBlockerPurchaseSnake();
		
		void SendBlockerPurchaseBird();
		
		void SendBlockerPurchasePetard();

		void SendTransactionSkipLevel();
		
		void SendTransactionGetCoins();
		
		void SendTransactionGetCoinsForAttempts();

		void SendTransactionGetCoinsForItems();
		
		void SendTransactionGetCoinsForMoves();
		
		void SendTransactionGetCoinsForRemoveBlocker();

	}
}
