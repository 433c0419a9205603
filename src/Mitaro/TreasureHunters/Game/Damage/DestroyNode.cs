/*
 * A single item with its substrates, or a nested group for a chained bonus. For a group, GetItem
 * returns the first node's item, which is the bonus itself.
 */
namespace Mitaro.TreasureHunters.Game.Damage {
    using System.Collections.Generic;
    public class DestroyNode {
        public DestroyNodeType NodeType;
        public BaseItem Item;
        public DestroyGroup Group;
        public List<BaseItem> BackItems = new List<BaseItem>();

        public BaseItem GetItem() {
            return NodeType == DestroyNodeType.Item ? Item : Group.Nodes[0].Item;
        }
    }
}
