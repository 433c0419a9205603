/*
 * Declares one parameterless send method per NorneRio analytics outcome, so the event is chosen by
 * which method is called rather than by an argument. The groups cover game start, each end-of-game
 * reason, item use, ways of getting extra moves, blocker purchases and coin transactions.
 * Implementers decide what payload each method builds.
 */
namespace Analytics_Legacy.NorneRio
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

        void SendEndGameLoseNoPossibleShuffle();

        //Items events
        void SendUseItemWhirl();

        void SendUseItemHat();

        void SendUseItemWand();

        void SendUseItemCannon();

        void SendUseItemStorm();

        //Get extra moves events
        void SendGetExtraMovesPurchase();

        void SendGetExtraMovesInvitation();

        void SendGetExtraMovesPaidAd();

        //Blocker purchase events
        void SendBlockerPurchaseYetis();

        void SendBlockerPurchaseQuickSand();

        void SendBlockerPurchaseSnake();

        void SendBlockerPurchaseBird();

        void SendBlockerPurchasePetard();

        /// <summary>
        /// SendTransactionSkipLevel and the GetCoins methods below belong to the transaction group,
        /// not to the blocker purchases named in the comment above.
        /// </summary>
        void SendTransactionSkipLevel();

        /// <summary>
        /// The GetCoins variants carry no arguments, so the spending purpose is carried only by
        /// which variant is called.
        /// </summary>
        void SendTransactionGetCoins();
        void SendTransactionGetCoinsForAttempts();
        void SendTransactionGetCoinsForItems();
        void SendTransactionGetCoinsForMoves();
        void SendTransactionGetCoinsForRemoveBlocker();
    }
}
