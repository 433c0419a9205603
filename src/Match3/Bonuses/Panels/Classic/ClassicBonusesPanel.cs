using System.Collections.Generic;
using Scenes.Match3.Bonuses;

namespace Match3.Bonuses.Panels.Classic
{
    /// <summary>
    /// The classic world's panel: the bonuses that unlock on a classic level.
    /// </summary>
    public class ClassicBonusesPanel : BonusesPanel
    {
        protected override IEnumerable<BonusId> BonusesToCreate
        {
            get { return BonusesConstants.UnlockingLevels.Keys; }
        }
    }
}
