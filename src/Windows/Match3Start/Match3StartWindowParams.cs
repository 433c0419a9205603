/*
 * Carries the classic level info that the start window uses to fetch its level model and fill its
 * panels and title.
 */
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;

namespace Windows.Match3Start
{
    public struct Match3StartWindowParams:IWindowParams
    {
        public readonly ClassicLevelInfo LevelInfo;

        public Match3StartWindowParams(ClassicLevelInfo levelInfo)
        {
            LevelInfo = levelInfo;
        }
    }
}
