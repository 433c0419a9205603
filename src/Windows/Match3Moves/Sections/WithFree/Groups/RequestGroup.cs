/*
 * Option for getting extra moves by asking friends. A click needs an internet connection. With a
 * social network linked, it opens the ask-for-moves window directly; without one, it opens the
 * auth window instead. The ask window's callback grants the free moves, sends two analytics events
 * and closes the moves window, but only when the request was made.
 */
using System;
using Utils;
using JetBrains.Annotations;
using AnalyticsNorneRioEvents = Analytics.NorneRio.Events;
using AnalyticsMainEvents = Analytics.Main.Events.Match3.Moves;
using Internets;
using Models.Roots.Players.Social;
using SocialNetworks;
using Windows.AskForMoves;
using Windows.Auth;
using Zenject;

namespace Windows.Match3Moves.Sections.WithFree.Groups
{
    [UsedImplicitly]
    public class RequestGroup : Group
    {
        [Inject] private readonly SocialModel _socialModel;

        protected override void OnClick()
        {
            if (!Internet.IsConnected())
            {
                WindowsManager.OpenWindow(WindowId.NoInternet);
                return;
            }

            // Wrapped in an action so the ask window is built and opened only on the
            // linked-account branch below.
            var openRequestWindowAction = new Action(() =>
            {
                var windowParams = new AskForMovesWindowParams(CallbackIfRequested);
                
                void CallbackIfRequested(bool isRequested)
                {
                    // A false result grants nothing and leaves the moves window open.
                    if (isRequested)
                    {
                        UseFreeMoves();
                        _analyticsSender.SendEventAsync(() => new AnalyticsNorneRioEvents.GetExtraMovesInvitationEvent());
                        _analyticsSender.SendEventAsync(() => new AnalyticsMainEvents.GetExtraMovesNotification());
                        WindowsManager.CloseWindow(WindowId.Match3Moves);
                    }
                }
                
                WindowsManager.OpenWindow(WindowId.AskForMoves, windowParams);
            });
            
            if (_socialModel.SocialNetworkId != SocialNetworkId.None)
            {
                openRequestWindowAction();
            }
            else
            {
                // The auth window gets an empty callback, so a finished login does not open the
                // ask window from here.
                var windowParams = new AuthWindowParams(SocialLoginOrigin.MovesRequest, true, () => { });
                WindowsManager.OpenWindow(WindowId.Auth, windowParams);
            }
        }
    }
}
