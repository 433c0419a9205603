/*
 * Turns app-wide events into history entries by firing CreateActionSignal.Trigger with an
 * ActionType and a short text value. HistoryController listens to that signal and queues each
 * entry. The value is the window type, scene, shop or purchase type, clicked object name, or the
 * won level's details. Pause and resume store the local short time. A lost level stores an empty
 * value, which ActionData prints without brackets.
 */
using History.Events;
using History.Signals;
using Payment.Events;
using Pause.Events;
using Scenes.Events;
using Windows.Events;
using System;
using Game.Task.Events;

namespace History.EventHandlers
{
    public class CreateAction : IEventHandler<WindowShowed>, IEventHandler<WindowClosed>, IEventHandler<tk2dUIItemClicked>, IEventHandler<OnApplicationPausedEvent>, IEventHandler<OnApplicationUnpausedEvent>, IEventHandler<SceneChangedEvent>, IEventHandler<ItemPurchaseSucceded>, IEventHandler<ItemPurchaseFailed>, IEventHandler<ItemPurchaseStarted>, IEventHandler<UserWonLevel>, IEventHandler<UserLostLevel>
    {
        private CreateActionSignal.Trigger _createActionSignal;

        public CreateAction(CreateActionSignal.Trigger createActionSignal)
        {
            _createActionSignal = createActionSignal;
        }

        public void Handle(OnApplicationPausedEvent eventMessage)
        {
            // ToShortTimeString follows the current culture, so the stored text depends on the
            // device locale.
            _createActionSignal.Fire(ActionType.PauseApplication, DateTime.Now.ToShortTimeString());
        }

        public void Handle(ItemPurchaseStarted eventMessage)
        {
            _createActionSignal.Fire(ActionType.PurchaseStart, eventMessage.ShopType.ToString());
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            _createActionSignal.Fire(ActionType.PurchaseSuccess, eventMessage.PurchaseData.Type.ToString());
        }

        public void Handle(UserWonLevel eventMessage)
        {
            // Season, level and level type are joined with a comma and a space, for example 2, 14,
            // followed by the level type name.
            _createActionSignal.Fire(ActionType.WinGame, eventMessage.Season + ", " + eventMessage.Level + ", " + eventMessage.LevelType);
        }

        public void Handle(UserLostLevel eventMessage)
        {
            _createActionSignal.Fire(ActionType.LooseGame, string.Empty);
        }

        public void Handle(ItemPurchaseFailed eventMessage)
        {
            _createActionSignal.Fire(ActionType.PurchaseFail, eventMessage.ShopType.ToString());
        }

        public void Handle(SceneChangedEvent eventMessage)
        {
            _createActionSignal.Fire(ActionType.SceneChanged, eventMessage.NewScene.ToString());
        }

        public void Handle(OnApplicationUnpausedEvent eventMessage)
        {
            _createActionSignal.Fire(ActionType.UnpauseApplication, DateTime.Now.ToShortTimeString());
        }

        public void Handle(tk2dUIItemClicked eventMessage)
        {
            _createActionSignal.Fire(ActionType.ButtonClick, eventMessage.GameObject.name);
        }

        public void Handle(WindowShowed eventMessage)
        {
            _createActionSignal.Fire(ActionType.OpenWindow, eventMessage.Window.WindowType.ToString());
        }

        public void Handle(WindowClosed eventMessage)
        {
            _createActionSignal.Fire(ActionType.CloseWindow, eventMessage.Window.WindowType.ToString());
        }
    }
}
