/*
 * Holds the destroy groups built for one damage pass.
 */
using System.Collections.Generic;

namespace Game.Damage
{
    public class DestroyData
    {
        public List<DestroyGroup> Groups = new List<DestroyGroup>();

        public DestroyData()
        {
        }
    }
}
