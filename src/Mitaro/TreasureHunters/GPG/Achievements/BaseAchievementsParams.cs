/*
 * Base request for an achievement update. The achievements controller matches queued requests and
 * looks up platform ids by its Type.
 */
using System;

namespace Mitaro.TreasureHunters.GPG.Achievements
{
    public class BaseAchievementsParams
    {
        public GPGAchievementType Type;

        public BaseAchievementsParams(GPGAchievementType type)
        {
            Type = type;
        }
    }
}
