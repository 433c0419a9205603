/*
 * Declares a reporting contract whose members are all parameterless void methods. The event's
 * meaning therefore lies entirely in which method is called. The methods cover game start, end
 * outcomes, item use, extra-move sources, blocker purchases and coin transactions.
 */
namespace Analytics.NorneRio
{
    public interface INorneRioAnalyticsController
    {
        void SendStartGameEvent();
        void SendEndGameWinEvent();
        void SendEndGameExitEvent();
        /// <summary>
        /// Each cause of losing has its own method, so no outcome is expressed through a reason
        /// argument.
        /// </summary>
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
