/*
 * Reports analytics for the start of a match-3 game when the scene initializes. A start event is
 * always sent, then exactly one of a new-game or replay event, depending on whether this is the
 * first try. Half a second later it fires the scene-ready signal. Match3Animator listens for that
 * signal before it hides the cells and starts the intro animation.
 */
using Analytics;
using Analytics.NorneRio.Events;
using Analytics.Main.Events.Match3.StartEnd;
using Scenes;
using Scenes.Signals;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Match3
{
    public class Match3Scene: IInitializable
    {
        private readonly SceneReadyToShow _sceneReadyToShow;
        private readonly IAnalyticsSender _analyticsSender;


        public Match3Scene(SceneReadyToShow sceneReadyToShow, IAnalyticsSender analyticsSender)
        {
            _sceneReadyToShow = sceneReadyToShow;
            _analyticsSender = analyticsSender;
        }


        public void Initialize()
        {
            // Reads the parameters stored for the Match3 scene id. Its first-try flag decides
            // which second event is sent.
            var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            _analyticsSender.SendEventAsync(() => new StartGameEvent());
            if (match3Params.IsFirstTry)
            {
                _analyticsSender.SendEventAsync(() => new NewGameEvent());
            }
            else
            {
                _analyticsSender.SendEventAsync(() => new ReplayGameEvent());
            }

            // The delay runs as a coroutine, so Initialize returns at once and the ready signal
            // fires later.
            CoroutineExtensions.Execute(CoInitialize(), ExecutingSpace.Local);
        }

        private System.Collections.IEnumerator CoInitialize()
        {
            yield return new WaitForSeconds(0.5f);
            
            _sceneReadyToShow.Fire();
        }
    }
}
