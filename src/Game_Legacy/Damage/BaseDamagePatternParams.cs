/*
 * Base parameter object holding the destroy nodes a pattern damages.
 */
using System.Collections.Generic;

namespace Game_Legacy.Damage
{
    public abstract class BaseDamagePatternParams
    {
        /// <summary>
        /// Starts empty, and every subclass constructor shown replaces it with the caller's list.
        /// </summary>
        public List<DestroyNode> Nodes = new List<DestroyNode>();
    }
}
