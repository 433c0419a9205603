/*
 * Defines the events for the NorneRio analytics path, each a constructor that sets a fixed id,
 * metric key, name, category and usually a label. Events derived from
 * NorneRioAnalyticsEventWithNearby also get used moves, level moves and nearby values from that
 * base constructor while a match-3 scene is current; the two events that derive directly from
 * NorneRioAnalyticsEvent do not. Metric keys group the events: 0 for game start and end, 1 to 5
 * for the single items, 6 for extra moves, and 12 and up for blockers and transactions.
 */
using Models;
using Scenes;

namespace Analytics.NorneRio.Events
{
    /// <summary>
    /// Start of a level, with no label and without the nearby base.
    /// </summary>
    public class StartGameEvent : NorneRioAnalyticsEvent
    {
        public StartGameEvent()
        {
            EventId = "1.1";
            MetricKey = 0;
            EventName = "start game";
            EventCategory = "start game";
        }
    }

    /// <summary>
    /// Extra moves gained by invitation; it shares metric key 6 with the paid-ad and purchase
    /// variants, and the category tells them apart.
    /// </summary>
    public class GetExtraMovesInvitationEvent : NorneRioAnalyticsEventWithNearby
    {
        public GetExtraMovesInvitationEvent()
        {
            EventId = "4.2";
            MetricKey = 6;
            EventName = "get extra moves";
            EventCategory = "invitation";
        }
    }

    /// <summary>
    /// Extra moves from a paid ad, id 4.3 under metric key 6.
    /// </summary>
    public class GetExtraMovesPaidAdEvent : NorneRioAnalyticsEventWithNearby
    {
        public GetExtraMovesPaidAdEvent()
        {
            EventId = "4.3";
            MetricKey = 6;
            EventName = "get extra moves";
            EventCategory = "paid ad";
        }
    }

    /// <summary>
    /// Extra moves bought, id 4.1, set apart within metric key 6 by the purchase category.
    /// </summary>
    public class GetExtraMovesPurchaseEvent : NorneRioAnalyticsEventWithNearby
    {
        public GetExtraMovesPurchaseEvent()
        {
            EventId = "4.1";
            MetricKey = 6;
            EventName = "get extra moves";
            EventCategory = "purchase";
        }
    }

    /// <summary>
    /// Won level, labelled with the used moves as text; it does not use the nearby base.
    /// </summary>
    public class EndGameWinEvent : NorneRioAnalyticsEvent
    {
        public EndGameWinEvent()
        {
            EventId = "1.2";
            MetricKey = 0;
            EventName = "end game";
            EventCategory = "win";
            EventLabel = Model.Root.Player.Scenes.Match3.Moves.UsedMoves.ToString();
            // Value2 is set only when the inherited _match3Params is not null, and otherwise keeps
            // its default.
            if (_match3Params != null)
                Value2 = _match3Params.LevelModel.Moves;
        }
    }

    /// <summary>
    /// Player left the level before it ended; no label.
    /// </summary>
    public class EndGameExitEvent : NorneRioAnalyticsEventWithNearby
    {
        public EndGameExitEvent()
        {
            EventId = "1.3";
            MetricKey = 0;
            EventName = "end game";
            EventCategory = "exit";
        }
    }

    /// <summary>
    /// Loss because the moves ran out.
    /// </summary>
    public class EndGameLoseEndMovesEvent : NorneRioAnalyticsEventWithNearby
    {
        public EndGameLoseEndMovesEvent()
        {
            EventId = "1.4";
            MetricKey = 0;
            EventName = "end game";
            EventCategory = "lose";
            EventLabel = "end moves";
        }
    }

    /// <summary>
    /// Loss because a bird target was lost, id 1.5.
    /// </summary>
    public class EndGameLoseLostTargetBird : NorneRioAnalyticsEventWithNearby
    {
        public EndGameLoseLostTargetBird()
        {
            EventId = "1.5";
            MetricKey = 0;
            EventName = "end game";
            EventCategory = "lose";
            EventLabel = "lost target bird";
        }
    }

    /// <summary>
    /// Loss because a petard target was lost, id 1.6.
    /// </summary>
    public class EndGameLoseLostTargetPetardEvent : NorneRioAnalyticsEventWithNearby
    {
        public EndGameLoseLostTargetPetardEvent()
        {
            EventId = "1.6";
            MetricKey = 0;
            EventName = "end game";
            EventCategory = "lose";
            EventLabel = "lost target petard";
        }
    }

    /// <summary>
    /// Loss when no shuffle is possible, id 1.10.
    /// </summary>
    public class EndGameLoseNoPossibleShuffleEvent : NorneRioAnalyticsEventWithNearby
    {
        public EndGameLoseNoPossibleShuffleEvent()
        {
            EventId = "1.10";
            MetricKey = 0;
            EventName = "end game";
            EventCategory = "lose";
            EventLabel = "no possible shuffle";
        }
    }

    /// <summary>
    /// Whirl item use; metric keys 1 to 5 give each item its own key.
    /// </summary>
    public class UseItemWirlEvent : NorneRioAnalyticsEventWithNearby
    {
        public UseItemWirlEvent()
        {
            EventId = "2.1";
            MetricKey = 1;
            EventName = "use item";
            EventCategory = "spend resource";
            EventLabel = "whirl";
        }
    }

    /// <summary>
    /// Hat item use, metric key 2.
    /// </summary>
    public class UseItemHatEvent : NorneRioAnalyticsEventWithNearby
    {
        public UseItemHatEvent()
        {
            EventId = "2.2";
            MetricKey = 2;
            EventName = "use item";
            EventCategory = "spend resource";
            EventLabel = "hat";
        }
    }

    /// <summary>
    /// Wand item use, metric key 3.
    /// </summary>
    public class UseItemWandEvent : NorneRioAnalyticsEventWithNearby
    {
        public UseItemWandEvent()
        {
            EventId = "2.3";
            MetricKey = 3;
            EventName = "use item";
            EventCategory = "spend resource";
            EventLabel = "wand";
        }
    }

    /// <summary>
    /// Cannon item use, metric key 4.
    /// </summary>
    public class UseItemCannonEvent : NorneRioAnalyticsEventWithNearby
    {
        public UseItemCannonEvent()
        {
            EventId = "2.4";
            MetricKey = 4;
            EventName = "use item";
            EventCategory = "spend resource";
            EventLabel = "cannon";
        }
    }

    /// <summary>
    /// Storm item use, metric key 5.
    /// </summary>
    public class UseItemStormEvent : NorneRioAnalyticsEventWithNearby
    {
        public UseItemStormEvent()
        {
            EventId = "2.5";
            MetricKey = 5;
            EventName = "use item";
            EventCategory = "spend resource";
            EventLabel = "storm";
        }
    }

    /// <summary>
    /// Petard blocker bought, metric key 12.
    /// </summary>
    public class BlockerPurchasePetardEvent : NorneRioAnalyticsEventWithNearby
    {
        public BlockerPurchasePetardEvent()
        {
            EventId = "7.5";
            MetricKey = 12;
            EventName = "blocker";
            EventCategory = "purchase";
            EventLabel = "petard";
        }
    }

    /// <summary>
    /// Coins bought for their own sake. For the 8.x transactions the metric key is the id's minor
    /// number plus 12, so 8.1 gives 13.
    /// </summary>
    public class TransactionGetCoinsEvent : NorneRioAnalyticsEventWithNearby
    {
        public TransactionGetCoinsEvent()
        {
            EventId = "8.1";
            MetricKey = 13;
            EventName = "successful transaction";
            EventCategory = "transaction";
            EventLabel = "get coins";
        }
    }

    /// <summary>
    /// Coins bought to pay for attempts, id 8.6 and key 18.
    /// </summary>
    public class TransactionGetCoinsForAttemptsEvent : NorneRioAnalyticsEventWithNearby
    {
        public TransactionGetCoinsForAttemptsEvent()
        {
            EventId = "8.6";
            MetricKey = 18;
            EventName = "successful transaction";
            EventCategory = "transaction";
            EventLabel = "get coins for attempts";
        }
    }

    /// <summary>
    /// Coins bought to pay for items, id 8.7 and key 19.
    /// </summary>
    public class TransactionGetCoinsForItemsEvent : NorneRioAnalyticsEventWithNearby
    {
        public TransactionGetCoinsForItemsEvent()
        {
            EventId = "8.7";
            MetricKey = 19;
            EventName = "successful transaction";
            EventCategory = "transaction";
            EventLabel = "get coins for items";
        }
    }

    /// <summary>
    /// Coins bought to pay for moves, id 8.9 and key 21.
    /// </summary>
    public class TransactionGetCoinsForMovesEvent : NorneRioAnalyticsEventWithNearby
    {
        public TransactionGetCoinsForMovesEvent()
        {
            EventId = "8.9";
            MetricKey = 21;
            EventName = "successful transaction";
            EventCategory = "transaction";
            EventLabel = "get coins for moves";
        }
    }

    /// <summary>
    /// Coins bought to remove a blocker, id 8.10 and key 22.
    /// </summary>
    public class TransactionGetCoinsForRemoveBlockerEvent : NorneRioAnalyticsEventWithNearby
    {
        public TransactionGetCoinsForRemoveBlockerEvent()
        {
            EventId = "8.10";
            MetricKey = 22;
            EventName = "successful transaction";
            EventCategory = "transaction";
            EventLabel = "get coins for remove blocker";
        }
    }

    /// <summary>
    /// Level skip bought; id 5.2 with key 24 and no label, outside the 8.x transaction numbering.
    /// </summary>
    public class TransactionSkipLevelEvent : NorneRioAnalyticsEventWithNearby
    {
        public TransactionSkipLevelEvent()
        {
            EventId = "5.2";
            MetricKey = 24;
            EventName = "skip level";
            EventCategory = "transaction";
        }
    }
}
