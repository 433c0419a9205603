/*
 * Plain data for one damage pass: DestroyData lists the groups built from matches, each group
 * holds its nodes and an optional item to convert to a super, and each node is either a single
 * cell or a nested group.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;
using Game_Legacy.Damage.Matches.DestroyGroups.NodeDestroy;
using Scenes.Match3.Items.Components.Supers;
using Game_Legacy.GameField;

namespace Game_Legacy.Damage
{
    public class DestroyData
    {
        public List<DestroyGroup> Groups = new List<DestroyGroup>();
    }

    public class DestroyGroup
    {
        public BaseItem ItemChangedSuperType;
        public SuperId TargetSuperId;
        public DestroyGroupType DestroyGroupType;

        public List<DestroyNode> Nodes = new List<DestroyNode>();

        public DestroyGroup(SuperId targetSuperId, DestroyGroupType destroyGroupType)
        {
            TargetSuperId = targetSuperId;
            DestroyGroupType = destroyGroupType;
        }
    }

    public class DestroyNode
    {
        public DestroyNodeType NodeType;
        public Cell Cell;
        public DestroyGroup Group;

        /// <summary>
        /// For a group node, returns the cell of its first nested node, which DamageDealer fills
        /// with the super item's own cell when that cell was not yet claimed.
        /// </summary>
        public Cell GetCell()
        {
            return NodeType == DestroyNodeType.Cell ? Cell : Group.Nodes[0].Cell;
        }
    }
}
