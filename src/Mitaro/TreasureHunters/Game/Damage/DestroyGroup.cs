/*
 * One batch of damage: the nodes to hit, the substrates under them, and an optional item that
 * changes into TargetSuperType instead of being destroyed.
 */
namespace Mitaro.TreasureHunters.Game.Damage {
    using System.Collections.Generic;
    public class DestroyGroup {
        public BaseItem ItemChangedSuperType;
        public List<BaseItem> BackItems = new List<BaseItem>();
        public List<DestroyNode> Nodes = new List<DestroyNode>();
        public SuperType TargetSuperType;
        public DestroyGroupType DestroyGroupType;

        public DestroyGroup(SuperType targetSuperType, DestroyGroupType destroyGroupType) {
            TargetSuperType = targetSuperType;
            DestroyGroupType = destroyGroupType;
        }
    }
}
