using System.Collections.Generic;
using Match3.Fields.Cells;
using Match3.Items.Main;
using Scenes.Match3.Items.Components.Supers;

namespace Match3.Damage
{
    /// <summary>
    /// One round of damage: the groups the matches of a move turn into.
    /// </summary>
    public class DamageData
    {
        public readonly List<DamageGroup> Groups = new List<DamageGroup>();
    }

    /// <summary>
    /// Cells damaged together in one pattern; a group made by a match of four or more turns its
    /// centre item into TargetSuperId first.
    /// </summary>
    public class DamageGroup
    {
        public IMainItem ItemChangedSuperType;
        public readonly SuperId TargetSuperId;
        public readonly DamageGroupType DamageGroupType;
        public readonly List<DamageNode> Nodes = new List<DamageNode>();

        public DamageGroup(SuperId targetSuperId, DamageGroupType damageGroupType)
        {
            TargetSuperId = targetSuperId;
            DamageGroupType = damageGroupType;
        }
    }

    /// <summary>
    /// A cell to damage, or a group a super item in that cell sets off.
    /// </summary>
    public class DamageNode
    {
        public DamageNodeType NodeType;
        public Cell Cell;
        public DamageGroup Group;

        /// <summary>
        /// The node's cell; a group node stands at its group's first cell.
        /// </summary>
        public Cell GetCell()
        {
            return NodeType == DamageNodeType.Cell ? Cell : Group.Nodes[0].Cell;
        }
    }
}
