using System.Collections.Generic;
using Scenes.Match3.Bonuses;

namespace Match3.Bonuses.Panels.Portal
{
    /// <summary>
    /// The portal world's panel: every bonus that has a price, all active.
    /// </summary>
    public class PortalBonusesPanel : BonusesPanel
    {
        protected override IEnumerable<BonusId> BonusesToCreate
        {
            get { return BonusesConstants.SinglePrices.Keys; }
        }
    }
}
