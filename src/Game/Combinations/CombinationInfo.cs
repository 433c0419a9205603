/*
 * A combination's center item together with the items that make it up.
 */
using System.Collections.Generic;

namespace Game.Combinations
{
    public class CombinationInfo
    {
        public BaseItem Center;
        public List<BaseItem> Items = new List<BaseItem>();
    }
}
