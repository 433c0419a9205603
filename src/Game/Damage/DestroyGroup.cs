/*
 * Collects what one destroy pattern hits: item or sub-group nodes, substrate back items, and an
 * optional item turned into TargetSuperType instead of being damaged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Damage
{
    public class DestroyGroup
    {
        public List<DestroyNode> Nodes = new List<DestroyNode>();
        public List<BaseItem> BackItems = new List<BaseItem>();
        public BaseItem ItemChangedSuperType;
        public SuperType TargetSuperType;
        public DestroyGroupType DestroyGroupType;

        public DestroyGroup(SuperType targetSuperType, DestroyGroupType destroyGroupType)
        {
            TargetSuperType = targetSuperType;
            DestroyGroupType = destroyGroupType;
        }
    }
}
