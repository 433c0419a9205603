/*
 * Builds and sends the game's fixed set of analytics events. Each public method gets a pre-filled
 * event from the factory, stamps a constant id, metric key, name, category and sometimes a label
 * on it, then hands it to the inherited SendEvent. Initialize runs the base setup and then adds a
 * custom worker. The start and win events ask the factory to skip some filling, and the win event
 * goes through a signal before it is sent. LogEvent writes a one-line summary followed by the
 * event's JSON.
 */
using Analytics_Legacy.NorneRio.Signals;
using legacy;
using System;
using UnityEngine;
using Zenject;

namespace Analytics_Legacy.NorneRio
{
  public class NorneRioAnalyticsController : AnalyticsController, INorneRioAnalyticsController
  {
    private readonly NorneRioAnalyticsEventFactory _factory;
    private readonly UsedMovesFillingForWinGameRequiredSignal
      _usedMovesFillingForWinGameRequiredSignal;
    

    public NorneRioAnalyticsController (NorneRioAnalyticsEventFactory factory, UsedMovesFillingForWinGameRequiredSignal usedMovesFillingForWinGameRequiredSignal)
    {
      _factory = factory;
      _usedMovesFillingForWinGameRequiredSignal = usedMovesFillingForWinGameRequiredSignal;
    }

    public override void Initialize ()
    {
      base.Initialize ();

      // The base setup has already run when this worker is added to the inherited _workers
      // collection.
      var worker = new CustomAnalyticsWorker (new CustomWorkerAnalyticsInitData());
      
      _workers.Add (worker);
    }

    public void SendStartGameEvent ()
    {
      // The flags are fillUsedMoves, fillMovesLimit and fillNearbyValues, in that order. All three
      // are false here, and the filler passes them on unchanged to the data-filling signal.
      var @event = _factory.Create (false, false, false);
      @event.EventId = "1.1";
      @event.MetricKey = 0;
      @event.EventName = "start game";
      @event.EventCategory = "start game";
      SendEvent (@event);
    }

    public void SendEndGameWinEvent ()
    {
      // Only fillMovesLimit is on. fillUsedMoves is off, and the event is passed to
      // UsedMovesFillingForWinGameRequiredSignal before it is sent.
      var @event = _factory.Create (false, true, false);
      @event.EventId = "1.2";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "win";
      // Fired before SendEvent, so any change a subscriber makes to the event is part of what
      // SendEvent receives.
      _usedMovesFillingForWinGameRequiredSignal.Fire (@event);
      SendEvent (@event);
    }

    public void SendEndGameExitEvent ()
    {
      // This is the default Create call, with all three fill flags true, as in every method below.
      var @event = _factory.Create ();
      @event.EventId = "1.3";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "exit";
      SendEvent (@event);
    }

    /// <summary>
    /// The lose events 1.4 to 1.10 share the name "end game" and the category "lose"; the label
    /// alone tells the cause apart. EventIds are strings, so "1.10" is just a label and not a
    /// number that follows "1.9".
    /// </summary>
    public void SendEndGameLoseEndMovesEvent ()
    {
      var @event = _factory.Create ();
      @event.EventId = "1.4";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "lose";
      @event.EventLabel = "end moves";
      SendEvent (@event);
    }

    public void SendEndGameLoseLostTargetBirdEvent ()
    {
      var @event = _factory.Create ();
      @event.EventId = "1.5";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "lose";
      @event.EventLabel = "lost target bird";
      SendEvent (@event);
    }

    public void SendEndGameLoseLostTargetPetardEvent ()
    {
      var @event = _factory.Create ();
      @event.EventId = "1.6";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "lose";
      @event.EventLabel = "lost target petard";
      SendEvent (@event);
    }

    public void SendEndGameLoseFieldCapturedYetisEvent ()
    {
      var @event = _factory.Create ();
      @event.EventId = "1.7";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "lose";
      @event.EventLabel = "field captured yetis";
      SendEvent (@event);
    }

    public void SendEndGameLoseFieldCapturedQuickSandEvent ()
    {
      var @event = _factory.Create ();
      @event.EventId = "1.8";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "lose";
      @event.EventLabel = "field captured quicksand";
      SendEvent (@event);
    }

    public void SendEndGameLoseFieldCapturedSnake ()
    {
      var @event = _factory.Create ();
      @event.EventId = "1.9";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "lose";
      @event.EventLabel = "field captured snake";
      SendEvent (@event);
    }

    public void SendEndGameLoseNoPossibleShuffle ()
    {
      var @event = _factory.Create ();
      @event.EventId = "1.10";
      @event.MetricKey = 0;
      @event.EventName = "end game";
      @event.EventCategory = "lose";
      @event.EventLabel = "no possible shuffle";
      SendEvent (@event);
    }

    /// <summary>
    /// The item events 2.1 to 2.5 use MetricKey n for EventId 2.n and share name and category; the
    /// label names the item.
    /// </summary>
    public void SendUseItemWhirl ()
    {
      var @event = _factory.Create ();
      @event.EventId = "2.1";
      @event.MetricKey = 1;
      @event.EventName = "use item";
      @event.EventCategory = "spend resource";
      @event.EventLabel = "whirl";
      SendEvent (@event);
    }

    public void SendUseItemHat ()
    {
      var @event = _factory.Create ();
      @event.EventId = "2.2";
      @event.MetricKey = 2;
      @event.EventName = "use item";
      @event.EventCategory = "spend resource";
      @event.EventLabel = "hat";
      SendEvent (@event);
    }

    public void SendUseItemWand ()
    {
      var @event = _factory.Create ();
      @event.EventId = "2.3";
      @event.MetricKey = 3;
      @event.EventName = "use item";
      @event.EventCategory = "spend resource";
      @event.EventLabel = "wand";
      SendEvent (@event);
    }

    public void SendUseItemCannon ()
    {
      var @event = _factory.Create ();
      @event.EventId = "2.4";
      @event.MetricKey = 4;
      @event.EventName = "use item";
      @event.EventCategory = "spend resource";
      @event.EventLabel = "cannon";
      SendEvent (@event);
    }

    public void SendUseItemStorm ()
    {
      var @event = _factory.Create ();
      @event.EventId = "2.5";
      @event.MetricKey = 5;
      @event.EventName = "use item";
      @event.EventCategory = "spend resource";
      @event.EventLabel = "storm";
      SendEvent (@event);
    }

    /// <summary>
    /// The three extra-moves events share MetricKey 6 and differ only by EventId and EventCategory.
    /// The label stays unset, so LogEvent leaves it out.
    /// </summary>
    public void SendGetExtraMovesPurchase ()
    {
      var @event = _factory.Create ();
      @event.EventId = "4.1";
      @event.MetricKey = 6;
      @event.EventName = "get extra moves";
      @event.EventCategory = "purchase";
      SendEvent (@event);
    }

    public void SendGetExtraMovesInvitation ()
    {
      var @event = _factory.Create ();
      @event.EventId = "4.2";
      @event.MetricKey = 6;
      @event.EventName = "get extra moves";
      @event.EventCategory = "invitation";
      SendEvent (@event);
    }

    public void SendGetExtraMovesPaidAd ()
    {
      var @event = _factory.Create ();
      @event.EventId = "4.3";
      @event.MetricKey = 6;
      @event.EventName = "get extra moves";
      @event.EventCategory = "paid ad";
      SendEvent (@event);
    }

    /// <summary>
    /// The blocker events map EventId 7.n to MetricKey 7 + n; for example, 7.3 (snake) gets 10.
    /// </summary>
    public void SendBlockerPurchaseYetis ()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "7.1";
      @event.MetricKey = 8;
      @event.EventName = "blocker";
      @event.EventCategory = "purchase";
      @event.EventLabel = "yetis";
      SendEvent (@event);
    }

    public void SendBlockerPurchaseQuickSand ()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "7.2";
      @event.MetricKey = 9;
      @event.EventName = "blocker";
      @event.EventCategory = "purchase";
      @event.EventLabel = "quicksand";
      SendEvent (@event);
    }

    public void SendBlockerPurchaseSnake ()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "7.3";
      @event.MetricKey = 10;
      @event.EventName = "blocker";
      @event.EventCategory = "purchase";
      @event.EventLabel = "snake";
      SendEvent (@event);
    }

    public void SendBlockerPurchaseBird ()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "7.4";
      @event.MetricKey = 11;
      @event.EventName = "blocker";
      @event.EventCategory = "purchase";
      @event.EventLabel = "bird";
      SendEvent (@event);
    }

    public void SendBlockerPurchasePetard ()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "7.5";
      @event.MetricKey = 12;
      @event.EventName = "blocker";
      @event.EventCategory = "purchase";
      @event.EventLabel = "petard";
      SendEvent (@event);
    }

    /// <summary>
    /// The skip-level event has its own id and no label.
    /// </summary>
    public void SendTransactionSkipLevel ()
    {
      var @event = _factory.Create ();
      @event.EventId = "5.2";
      @event.MetricKey = 24;
      @event.EventName = "skip level";
      @event.EventCategory = "transaction";
      SendEvent (@event);
    }
    
    /// <summary>
    /// The transaction events map EventId 8.n to MetricKey 12 + n: 8.1 gives 13, 8.6 gives 18, 8.10
    /// gives 22.
    /// </summary>
    public void SendTransactionGetCoins()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "8.1";
      @event.MetricKey = 13;
      @event.EventName = "successful transaction";
      @event.EventCategory = "transaction";
      @event.EventLabel = "get coins";
      SendEvent (@event);
    }

    public void SendTransactionGetCoinsForAttempts()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "8.6";
      @event.MetricKey = 18;
      @event.EventName = "successful transaction";
      @event.EventCategory = "transaction";
      @event.EventLabel = "get coins for attempts";
      SendEvent (@event);
    }

    public void SendTransactionGetCoinsForItems()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "8.7";
      @event.MetricKey = 19;
      @event.EventName = "successful transaction";
      @event.EventCategory = "transaction";
      @event.EventLabel = "get coins for items";
      SendEvent (@event);
    }

    public void SendTransactionGetCoinsForMoves()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "8.9";
      @event.MetricKey = 21;
      @event.EventName = "successful transaction";
      @event.EventCategory = "transaction";
      @event.EventLabel = "get coins for moves";
      SendEvent (@event);
    }

    public void SendTransactionGetCoinsForRemoveBlocker()
    {
      NorneRioAnalyticsEvent @event = _factory.Create ();
      @event.EventId = "8.10";
      @event.MetricKey = 22;
      @event.EventName = "successful transaction";
      @event.EventCategory = "transaction";
      @event.EventLabel = "get coins for remove blocker";
      SendEvent (@event);
    }

    /// <summary>
    /// LogEvent sends every line from this controller to the default context.
    /// </summary>
    protected override LogContext GetLogContext ()
    {
      return LogContext.Default;
    }

    /// <summary>
    /// Produces "id. name, category[, label], nearby#1 = …, nearby#2 = …, nearby#3 = …" followed by
    /// the JSON on a new line. For example, event 1.4 begins "1.4. end game, lose, end moves". The
    /// label part is dropped when the label is null or empty. Value3 to Value5 are inherited
    /// fields, printed under the nearby names.
    /// </summary>
    protected override void LogEvent<T> (T @event)
    {
      var message = @event.EventId + ". " + @event.EventName + ", " + @event.EventCategory;
      if (!String.IsNullOrEmpty (@event.EventLabel))
      {
        message += ", " + @event.EventLabel;
      }

      message += ", nearby#1 = " + @event.Value3 + ", nearby#2 = " + @event.Value4 + ", nearby#3 = " + @event.Value5;
      message += "\n" + @event.ToJsonString ();
      Log.Info (message, GetLogContext ());
    }
  }
}
