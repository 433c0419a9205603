/*
 * Builds and sends one fixed analytics event for each tracked game action. Each Send method gets a
 * pre-filled NorneRioAnalyticsEvent from the factory, sets a string id, a numeric metric key, a
 * name, a category and often a label, then passes it to the base SendEvent. The two flags passed
 * to Create decide whether the used moves and the moves limit are requested during filling.
 * Initialize replaces the worker list with a single custom worker. LogEvent shapes the log line
 * written for each event under this controller's log context.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Analytics.NorneRio.Events;
using Zenject;

namespace Mitaro.TreasureHunters.Analytics.NorneRio
{
    /// <summary>
    /// Ids are grouped by prefix: 1.x for game start and end, 2.x for item use, 4.x for extra
    /// moves, 5.2 for skipping a level, 7.x for blocker purchases and 8.x for coin transactions.
    /// </summary>
    public class NorneRioAnalyticsController : AnalyticsController, INorneRioAnalyticsController
    {
        private readonly NorneRioAnalyticsEventFactory _factory;

        public NorneRioAnalyticsController(NorneRioAnalyticsEventFactory factory, AnalyticsConfig analyticsConfig) : base(analyticsConfig)
        {
            _factory = factory;
        }

        /// <summary>
        /// The list is assigned after base.Initialize, so any list the base set up is replaced.
        /// This controller ends with exactly one worker, a CustomAnalyticsWorker built from freshly
        /// constructed init data.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            _workers = new List<IAnalyticsWorker>();
            var worker = new CustomAnalyticsWorker(new CustomWorkerAnalyticsInitData());
            _workers.Add(worker);
        }

        public void SendStartGameEvent()
        {
            // Both fill flags are off here. The params forwarded with
            // DataFillingFromGameContainerRequired therefore ask for neither used moves nor the
            // moves limit.
            var analyticsEvent = _factory.Create(false, false);
            // Metric key 0 is shared by every game start and end event (ids 1.1 to 1.9). Only the
            // id, category and label tell them apart.
            analyticsEvent.EventId = "1.1";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "start game";
            analyticsEvent.EventCategory = "start game";
            SendEvent(analyticsEvent);
        }

        public void SendEndGameWinEvent()
        {
            // The moves limit is requested but the used moves are not. The used-moves part is left
            // to subscribers of the event published next.
            var analyticsEvent = _factory.Create(false, true);
            analyticsEvent.EventId = "1.2";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "win";
            // Published before SendEvent, so subscribers work on the event before it is sent.
            // Swapping the two lines would hand them an event that has already gone out.
            EventPublisher.Publish(new UsedMovesFillingForWinGameRequired(analyticsEvent));
            SendEvent(analyticsEvent);
        }

        public void SendEndGameExitEvent()
        {
            // Create(true) keeps the default true for fillMovesLimit. Both used moves and the
            // moves limit are therefore requested, as in every lose and spend event below.
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "1.3";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "exit";
            SendEvent(analyticsEvent);
        }

        public void SendEndGameLoseEndMovesEvent()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "1.4";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "lose";
            // The lose events share prefix 1, the name "end game" and the category "lose", and the
            // label names the cause. LogEvent prints the label as a fourth field, e.g. "1.4. end
            // game, lose, end moves".
            analyticsEvent.EventLabel = "end moves";
            SendEvent(analyticsEvent);
        }

        public void SendEndGameLoseLostTargetBirdEvent()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "1.5";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "lose";
            analyticsEvent.EventLabel = "lost target bird";
            SendEvent(analyticsEvent);
        }

        public void SendEndGameLoseLostTargetPetardEvent()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "1.6";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "lose";
            analyticsEvent.EventLabel = "lost target petard";
            SendEvent(analyticsEvent);
        }

        public void SendEndGameLoseFieldCapturedYetisEvent()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "1.7";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "lose";
            analyticsEvent.EventLabel = "field captured yetis";
            SendEvent(analyticsEvent);
        }

        public void SendEndGameLoseFieldCapturedQuickSandEvent()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "1.8";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "lose";
            analyticsEvent.EventLabel = "field captured quicksand";
            SendEvent(analyticsEvent);
        }

        public void SendEndGameLoseFieldCapturedSnake()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "1.9";
            analyticsEvent.MetricKey = 0;
            analyticsEvent.EventName = "end game";
            analyticsEvent.EventCategory = "lose";
            analyticsEvent.EventLabel = "field captured snake";
            SendEvent(analyticsEvent);
        }

        public void SendUseItemWhirl()
        {
            // Item-use events take metric keys 1 to 5 in id order, from 2.1 whirl with key 1 to
            // 2.5 storm with key 5.
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "2.1";
            analyticsEvent.MetricKey = 1;
            analyticsEvent.EventName = "use item";
            analyticsEvent.EventCategory = "spend resource";
            analyticsEvent.EventLabel = "whirl";
            SendEvent(analyticsEvent);
        }

        public void SendUseItemHat()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "2.2";
            analyticsEvent.MetricKey = 2;
            analyticsEvent.EventName = "use item";
            analyticsEvent.EventCategory = "spend resource";
            analyticsEvent.EventLabel = "hat";
            SendEvent(analyticsEvent);
        }

        public void SendUseItemWand()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "2.3";
            analyticsEvent.MetricKey = 3;
            analyticsEvent.EventName = "use item";
            analyticsEvent.EventCategory = "spend resource";
            analyticsEvent.EventLabel = "wand";
            SendEvent(analyticsEvent);
        }

        public void SendUseItemCannon()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "2.4";
            analyticsEvent.MetricKey = 4;
            analyticsEvent.EventName = "use item";
            analyticsEvent.EventCategory = "spend resource";
            analyticsEvent.EventLabel = "cannon";
            SendEvent(analyticsEvent);
        }

        public void SendUseItemStorm()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "2.5";
            analyticsEvent.MetricKey = 5;
            analyticsEvent.EventName = "use item";
            analyticsEvent.EventCategory = "spend resource";
            analyticsEvent.EventLabel = "storm";
            SendEvent(analyticsEvent);
        }

        public void SendGetExtraMovesPurchase()
        {
            // All three extra-moves events share metric key 6 and carry no label, so the category
            // alone distinguishes them.
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "4.1";
            analyticsEvent.MetricKey = 6;
            analyticsEvent.EventName = "get extra moves";
            analyticsEvent.EventCategory = "purchase";
            SendEvent(analyticsEvent);
        }

        public void SendGetExtraMovesInvitation()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "4.2";
            analyticsEvent.MetricKey = 6;
            analyticsEvent.EventName = "get extra moves";
            analyticsEvent.EventCategory = "invitation";
            SendEvent(analyticsEvent);
        }

        public void SendGetExtraMovesPaidAd()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "4.3";
            analyticsEvent.MetricKey = 6;
            analyticsEvent.EventName = "get extra moves";
            analyticsEvent.EventCategory = "paid ad";
            SendEvent(analyticsEvent);
        }

        public void SendBlockerPurchaseYetis()
        {
            // Blocker purchases 7.1 to 7.5 map onto metric keys 8 to 12. No method here uses key
            // 7.
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "7.1";
            analyticsEvent.MetricKey = 8;
            analyticsEvent.EventName = "blocker";
            analyticsEvent.EventCategory = "purchase";
            analyticsEvent.EventLabel = "yetis";
            SendEvent(analyticsEvent);
        }

        public void SendBlockerPurchaseQuickSand()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "7.2";
            analyticsEvent.MetricKey = 9;
            analyticsEvent.EventName = "blocker";
            analyticsEvent.EventCategory = "purchase";
            analyticsEvent.EventLabel = "quicksand";
            SendEvent(analyticsEvent);
        }

        public void SendBlockerPurchaseSnake()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "7.3";
            analyticsEvent.MetricKey = 10;
            analyticsEvent.EventName = "blocker";
            analyticsEvent.EventCategory = "purchase";
            analyticsEvent.EventLabel = "snake";
            SendEvent(analyticsEvent);
        }

        public void SendBlockerPurchaseBird()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "7.4";
            analyticsEvent.MetricKey = 11;
            analyticsEvent.EventName = "blocker";
            analyticsEvent.EventCategory = "purchase";
            analyticsEvent.EventLabel = "bird";
            SendEvent(analyticsEvent);
        }

        public void SendBlockerPurchasePetard()
        {
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "7.5";
            analyticsEvent.MetricKey = 12;
            analyticsEvent.EventName = "blocker";
            analyticsEvent.EventCategory = "purchase";
            analyticsEvent.EventLabel = "petard";
            SendEvent(analyticsEvent);
        }

        public void SendTransactionSkipLevel()
        {
            // Skip level has id 5.2 and metric key 24. Like the spend events, it is created with
            // Create(true).
            var analyticsEvent = _factory.Create(true);
            analyticsEvent.EventId = "5.2";
            analyticsEvent.MetricKey = 24;
            analyticsEvent.EventName = "skip level";
            analyticsEvent.EventCategory = "transaction";
            SendEvent(analyticsEvent);
        }

        public void SendTransactionGetCoins()
        {
            // The coin transaction events call Create() with no arguments. Both flags default to
            // true, so they request the same moves data as Create(true).
            var analyticsEvent = _factory.Create();
            analyticsEvent.EventId = "8.1";
            // Coin transactions use ids 8.1, 8.6, 8.7, 8.9 and 8.10 with metric keys 13, 18, 19,
            // 21 and 22. EventId is a string, so "8.1" and "8.10" stay distinct.
            analyticsEvent.MetricKey = 13;
            analyticsEvent.EventName = "successful transaction";
            analyticsEvent.EventCategory = "transaction";
            analyticsEvent.EventLabel = "get coins";
            SendEvent(analyticsEvent);
        }

        public void SendTransactionGetCoinsForAttempts()
        {
            var analyticsEvent = _factory.Create();
            analyticsEvent.EventId = "8.6";
            analyticsEvent.MetricKey = 18;
            analyticsEvent.EventName = "successful transaction";
            analyticsEvent.EventCategory = "transaction";
            analyticsEvent.EventLabel = "get coins for attempts";
            SendEvent(analyticsEvent);
        }

        public void SendTransactionGetCoinsForItems()
        {
            var analyticsEvent = _factory.Create();
            analyticsEvent.EventId = "8.7";
            analyticsEvent.MetricKey = 19;
            analyticsEvent.EventName = "successful transaction";
            analyticsEvent.EventCategory = "transaction";
            analyticsEvent.EventLabel = "get coins for items";
            SendEvent(analyticsEvent);
        }

        public void SendTransactionGetCoinsForMoves()
        {
            var analyticsEvent = _factory.Create();
            analyticsEvent.EventId = "8.9";
            analyticsEvent.MetricKey = 21;
            analyticsEvent.EventName = "successful transaction";
            analyticsEvent.EventCategory = "transaction";
            analyticsEvent.EventLabel = "get coins for moves";
            SendEvent(analyticsEvent);
        }

        public void SendTransactionGetCoinsForRemoveBlocker()
        {
            var analyticsEvent = _factory.Create();
            analyticsEvent.EventId = "8.10";
            analyticsEvent.MetricKey = 22;
            analyticsEvent.EventName = "successful transaction";
            analyticsEvent.EventCategory = "transaction";
            analyticsEvent.EventLabel = "get coins for remove blocker";
            SendEvent(analyticsEvent);
        }

        /// <summary>
        /// LogEvent passes this same context to Log.Info.
        /// </summary>
        protected override LogContext GetLogContext()
        {
            return LogContext.NorneRioAnalytics;
        }

        /// <summary>
        /// Builds one message per event with three parts: the id, name, category and optional
        /// label; then the three nearby values; then the full JSON on a new line.
        /// </summary>
        protected override void LogEvent<T>(T @event)
        {

            string message;
            // A null or empty label is dropped together with its comma, giving "1.1. start game,
            // start game" with no trailing ", ".
            if (string.IsNullOrEmpty(@event.EventLabel))
            {
                message = string.Format("{0}. {1}, {2}", @event.EventId, @event.EventName, @event.EventCategory);
            }
            else
            {
                message = string.Format("{0}. {1}, {2}, {3}", @event.EventId, @event.EventName, @event.EventCategory, @event.EventLabel);
            }
            // string.Concat over an object array writes each value in its string form and a null
            // as empty, e.g. ", nearby#1 = 5, nearby#2 = , nearby#3 = 0".
            message = string.Concat(new object[] { message, ", nearby#1 = ", @event.Value3, ", nearby#2 = ", @event.Value4, ", nearby#3 = ", @event.Value5 });
            message = message + "\n" + @event.ToJsonString();
            Log.Info(message, GetLogContext());
        }
    }
}
