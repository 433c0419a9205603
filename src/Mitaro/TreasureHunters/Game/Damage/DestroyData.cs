/*
 * Holds the groups built for one Destroy call.
 */
namespace Mitaro.TreasureHunters.Game.Damage {
    using System.Collections.Generic;
    public class DestroyData {
        public List<DestroyGroup> Groups = new List<DestroyGroup>();
    }

    
}
