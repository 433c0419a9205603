using System;
using Models.Roots.Players.Meta.Portal;
using Models.Roots.Players.Progress.Main;

// The portal's rules (no file of the project held them), written from its callers, PortalButton and PortalWinWindow,
// after the primary's Metaworld button and controller that they replace: the portal is open to a player who has won
// the second level of the second season (the primary's IsLevelPassed(1, 1)), and a completed portal stays locked for
// the 48 hours PortalModel.IsLocked counts, GetTimerValue giving the seconds left.
namespace Portals
{
    public class PortalManager
    {
        // Season 1, level 1 (both from 0), counted through the seasons from 1 as GetMaxCompletedThroughLevel counts.
        private const int REQUIRED_LEVEL = SeasonProgress.LevelsCount + 2;
        private const int LOCK_HOURS = 48;

        private readonly PortalModel _portalModel;
        private readonly MainProgressModel _mainProgressModel;

        public PortalManager(PortalModel portalModel, MainProgressModel mainProgressModel)
        {
            _portalModel = portalModel;
            _mainProgressModel = mainProgressModel;
        }

        public bool DoesMeetRequirements()
        {
            return _mainProgressModel.GetMaxCompletedThroughLevel() >= REQUIRED_LEVEL;
        }

        public int GetTimerValue()
        {
            if (!_portalModel.IsLocked())
            {
                return 0;
            }

            return (int) Math.Ceiling((_portalModel.CompleteStamp.AddHours(LOCK_HOURS) - DateTime.UtcNow).TotalSeconds);
        }

        public void CompletePortal()
        {
            _portalModel.CompleteStamp = DateTime.UtcNow;
            _portalModel.SetDirty();
        }
    }
}
