/*
 * Sends the NorneRio game's analytics events. Each public Send method asks the event factory for a
 * pre-filled event, stamps it with a fixed event id, metric key, name, category and sometimes a
 * label, and passes it to the base SendEvent. Initialize sets the worker list to a single
 * CustomAnalyticsWorker. The factory's three flags are passed on through the filler's signal to
 * listeners that fill move and nearby data, and the win event also fires a signal so listeners can
 * write used moves before it leaves. LogEvent formats each event as a one-line summary plus its
 * JSON.
 */
using System.Collections.Generic;
using Analytics.NorneRio.Signals;

namespace Analytics.NorneRio
{
    public class NorneRioAnalyticsController : AnalyticsController, INorneRioAnalyticsController
    {
        private readonly NorneRioAnalyticsEventFactory _factory;
        /// <summary>
        /// Fired only by SendEndGameWinEvent, with the event as payload, before the event is sent.
        /// </summary>
        private readonly UsedMovesFillingForWinGameRequiredSignal.Trigger _usedMovesFillingForWinGameRequiredSignal;

        /// <summary>
        /// The analytics config goes to the base; the factory and the win signal trigger stay here.
        /// </summary>
        public NorneRioAnalyticsController(NorneRioAnalyticsEventFactory factory, 
            AnalyticsConfig analyticsConfig,
            UsedMovesFillingForWinGameRequiredSignal.Trigger usedMovesFillingForWinGameRequiredSignal) : base(analyticsConfig)
        {
            _factory = factory;
            _usedMovesFillingForWinGameRequiredSignal = usedMovesFillingForWinGameRequiredSignal;
        }

        /// <summary>
        /// base.Initialize runs first so its setup completes before the worker list is set.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Assigned after base.Initialize, so the field ends up pointing at a new list whose
            // only entry is the custom worker.
            _workers = new List<IAnalyticsWorker>();

            // Default init data: strings null and numbers zero.
            CustomWorkerAnalyticsInitData customWorkerInitData = new CustomWorkerAnalyticsInitData();
            CustomAnalyticsWorker customAnalyticsWorker = new CustomAnalyticsWorker(customWorkerInitData);
            _workers.Add(customAnalyticsWorker);
        }

        public void SendStartGameEvent()
        {
            // A game start carries none of the move or nearby data: all three filler flags are
            // false.
            NorneRioAnalyticsEvent @event = _factory.Create(false, false, false);
            @event.EventId = "1.1";
            @event.MetricKey = 0;
            @event.EventName = "start game";
            @event.EventCategory = "start game";
            SendEvent(@event);
        }

        public void SendEndGameWinEvent()
        {
            // The filler is asked only for the moves limit; used moves come from the signal below,
            // and nearby values are skipped.
            NorneRioAnalyticsEvent @event = _factory.Create(false, true, false);
            @event.EventId = "1.2";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "win";
            // Must come before SendEvent so whatever the listeners write is part of the sent
            // payload.
            _usedMovesFillingForWinGameRequiredSignal.Fire(@event);
            SendEvent(@event);
        }

        public void SendEndGameExitEvent()
        {
            // The parameterless Create fills used moves, moves limit and nearby values, which is
            // the default for every remaining event.
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "1.3";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "exit";
            SendEvent(@event);
        }

        public void SendEndGameLoseEndMovesEvent()
        {
            // Ids 1.4 to 1.9 share the name "end game" and category "lose"; only the label tells
            // the cause apart, and their metric key stays 0.
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "1.4";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "lose";
            @event.EventLabel = "end moves";
            SendEvent(@event);
        }

        public void SendEndGameLoseLostTargetBirdEvent()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "1.5";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "lose";
            @event.EventLabel = "lost target bird";
            SendEvent(@event);
        }

        public void SendEndGameLoseLostTargetPetardEvent()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "1.6";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "lose";
            @event.EventLabel = "lost target petard";
            SendEvent(@event);
        }

        public void SendEndGameLoseFieldCapturedYetisEvent()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "1.7";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "lose";
            @event.EventLabel = "field captured yetis";
            SendEvent(@event);
        }

        public void SendEndGameLoseFieldCapturedQuickSandEvent()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "1.8";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "lose";
            @event.EventLabel = "field captured quicksand";
            SendEvent(@event);
        }

        /// <summary>
        /// Unlike its neighbours this method name drops the trailing "Event", but it sends the same
        /// kind of lose event, id 1.9.
        /// </summary>
        public void SendEndGameLoseFieldCapturedSnake()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "1.9";
            @event.MetricKey = 0;
            @event.EventName = "end game";
            @event.EventCategory = "lose";
            @event.EventLabel = "field captured snake";
            SendEvent(@event);
        }

        public void SendUseItemWhirl()
        {
            // Item uses 2.1 to 2.5 take metric keys 1 to 5 in the same order.
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "2.1";
            @event.MetricKey = 1;
            @event.EventName = "use item";
            @event.EventCategory = "spend resource";
            @event.EventLabel = "whirl";
            SendEvent(@event);
        }

        public void SendUseItemHat()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "2.2";
            @event.MetricKey = 2;
            @event.EventName = "use item";
            @event.EventCategory = "spend resource";
            @event.EventLabel = "hat";
            SendEvent(@event);
        }

        public void SendUseItemWand()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "2.3";
            @event.MetricKey = 3;
            @event.EventName = "use item";
            @event.EventCategory = "spend resource";
            @event.EventLabel = "wand";
            SendEvent(@event);
        }

        public void SendUseItemCannon()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "2.4";
            @event.MetricKey = 4;
            @event.EventName = "use item";
            @event.EventCategory = "spend resource";
            @event.EventLabel = "cannon";
            SendEvent(@event);
        }

        public void SendUseItemStorm()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "2.5";
            @event.MetricKey = 5;
            @event.EventName = "use item";
            @event.EventCategory = "spend resource";
            @event.EventLabel = "storm";
            SendEvent(@event);
        }

        public void SendGetExtraMovesPurchase()
        {
            // Ids 4.1 to 4.3 all use metric key 6 and differ only in category: purchase,
            // invitation or paid ad.
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "4.1";
            @event.MetricKey = 6;
            @event.EventName = "get extra moves";
            @event.EventCategory = "purchase";
            SendEvent(@event);
        }

        public void SendGetExtraMovesInvitation()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "4.2";
            @event.MetricKey = 6;
            @event.EventName = "get extra moves";
            @event.EventCategory = "invitation";
            SendEvent(@event);
        }

        public void SendGetExtraMovesPaidAd()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "4.3";
            @event.MetricKey = 6;
            @event.EventName = "get extra moves";
            @event.EventCategory = "paid ad";
            SendEvent(@event);
        }

        public void SendBlockerPurchaseYetis()
        {
            // Blocker purchases 7.1 to 7.5 take metric keys 8 to 12 in order.
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "7.1";
            @event.MetricKey = 8;
            @event.EventName = "blocker";
            @event.EventCategory = "purchase";
            @event.EventLabel = "yetis";
            SendEvent(@event);
        }

        public void SendBlockerPurchaseQuickSand()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "7.2";
            @event.MetricKey = 9;
            @event.EventName = "blocker";
            @event.EventCategory = "purchase";
            @event.EventLabel = "quicksand";
            SendEvent(@event);
        }

        public void SendBlockerPurchaseSnake()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "7.3";
            @event.MetricKey = 10;
            @event.EventName = "blocker";
            @event.EventCategory = "purchase";
            @event.EventLabel = "snake";
            SendEvent(@event);
        }

        public void SendBlockerPurchaseBird()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "7.4";
            @event.MetricKey = 11;
            @event.EventName = "blocker";
            @event.EventCategory = "purchase";
            @event.EventLabel = "bird";
            SendEvent(@event);
        }

        public void SendBlockerPurchasePetard()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "7.5";
            @event.MetricKey = 12;
            @event.EventName = "blocker";
            @event.EventCategory = "purchase";
            @event.EventLabel = "petard";
            SendEvent(@event);
        }

        public void SendTransactionSkipLevel()
        {
            // Id 5.2 with metric key 24 shares the "transaction" category but has its own name,
            // "skip level", and no label.
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "5.2";
            @event.MetricKey = 24;
            @event.EventName = "skip level";
            @event.EventCategory = "transaction";
            SendEvent(@event);
        }


        public void SendTransactionGetCoins()
        {
            // The "successful transaction" events share name and category; id, metric key and
            // label set them apart, for example 8.6 pairs with key 18 and 8.10 with key 22.
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "8.1";
            @event.MetricKey = 13;
            @event.EventName = "successful transaction";
            @event.EventCategory = "transaction";
            @event.EventLabel = "get coins";
            SendEvent(@event);
        }

        public void SendTransactionGetCoinsForAttempts()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "8.6";
            @event.MetricKey = 18;
            @event.EventName = "successful transaction";
            @event.EventCategory = "transaction";
            @event.EventLabel = "get coins for attempts";
            SendEvent(@event);
        }

        public void SendTransactionGetCoinsForItems()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "8.7";
            @event.MetricKey = 19;
            @event.EventName = "successful transaction";
            @event.EventCategory = "transaction";
            @event.EventLabel = "get coins for items";
            SendEvent(@event);
        }

        public void SendTransactionGetCoinsForMoves()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "8.9";
            @event.MetricKey = 21;
            @event.EventName = "successful transaction";
            @event.EventCategory = "transaction";
            @event.EventLabel = "get coins for moves";
            SendEvent(@event);
        }

        public void SendTransactionGetCoinsForRemoveBlocker()
        {
            NorneRioAnalyticsEvent @event = _factory.Create();
            @event.EventId = "8.10";
            @event.MetricKey = 22;
            @event.EventName = "successful transaction";
            @event.EventCategory = "transaction";
            @event.EventLabel = "get coins for remove blocker";
            SendEvent(@event);
        }

        /// <summary>
        /// Selects the log channel that LogEvent writes to.
        /// </summary>
        protected override LogContext GetLogContext()
        {
            return LogContext.NorneRioAnalytics;
        }

        /// <summary>
        /// Example: SendEndGameLoseEndMovesEvent logs "1.4. end game, lose, end moves, nearby#1 =
        /// ..." followed by the event's JSON on the next line.
        /// </summary>
        protected override void LogEvent<T>(T @event)
        {
            string text = @event.EventId + ". " + @event.EventName + ", " + @event.EventCategory;
            // A null or empty label adds nothing, so events without one log as "id. name,
            // category".
            if (!string.IsNullOrEmpty(@event.EventLabel))
                text += ", " + @event.EventLabel;
            // Value3 to Value5 print as whatever they hold, even when the event was created
            // without filling them.
            text += ", nearby#1 = " + @event.Value3 + ", nearby#2 = " + @event.Value4 + ", nearby#3 = " + @event.Value5;
            text += "\n" + @event.ToJsonString();
            Log.Info(text, GetLogContext());
        }
    }
}
