/*
 * Starts the paywall level. Initialize stores the level info; Play closes the paywall window and,
 * once it is closed, fetches the level model for that info and starts match-3 with the classic
 * origin.
 */
using Utils;
using JetBrains.Annotations;
using Match3;
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;
using Match3Starting;
using Match3.SeasonsLoading;
using Zenject;

namespace Windows.Match3Paywall.Sections.Components
{
    [UsedImplicitly]
    public class PlayComponent : MonoBeh
    {
        [Inject] private readonly Match3Starter _match3Starter;
        [Inject] private readonly LevelsGetter _levelsGetter;

        private PaywallLevelInfo _levelInfo;
        
        /// <summary>
        /// Must be called before Play, because Play's continuation reads only this stored info.
        /// </summary>
        public void Initialize(PaywallLevelInfo levelInfo)
        {
            _levelInfo = levelInfo;
        }

        public void Play()
        {
            void ContinueMethod()
            {
                var levelModel = _levelsGetter.GetLevel(_levelInfo);
                _match3Starter.StartMatch3(Match3Origin.Classic, _levelInfo, levelModel);
            }
            WindowsManager.CloseWindow(WindowId.Match3Paywall).Then(ContinueMethod);
        }
    }
}
