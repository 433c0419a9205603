/*
 * One damage target: a single item with its substrates, or a nested group; for a group, GetItem
 * returns its first node's item.
 */
using System.Collections.Generic;

namespace Game.Damage
{
    public class DestroyNode
    {
        public DestroyNodeType NodeType;
        public BaseItem Item;
        public List<BaseItem> BackItems = new List<BaseItem>();
        public DestroyGroup Group;

        public DestroyNode()
        {
        }

        public BaseItem GetItem()
        {
            return NodeType == DestroyNodeType.Item ? Item : Group.Nodes[0].Item;
        }
    }
}
