/*
 * Plain data tree filled by ItemsDestroyController: DestroyData holds top-level groups, and each
 * group holds nodes that are either single items or a super item's nested sub-group.
 */
using System.Collections.Generic;

public class DestroyData
{
    public List<DestroyGroup> Groups = new List<DestroyGroup>();
}


public class DestroyGroup
{
    public BaseItem ItemChangedSuperType;
    public BaseItem BackItem;
    public SuperType TargetSuperType;
    public DestroyGroupType DestroyGroupType;
    public List<DestroyNode> Nodes = new List<DestroyNode>();


    public DestroyGroup(SuperType targetSuperType, DestroyGroupType destroyGroupType)
    {
        TargetSuperType = targetSuperType;
        this.DestroyGroupType = destroyGroupType;
    }
}


public class DestroyNode
{
    public DestroyNodeType NodeType;
    public BaseItem Item;
    public BaseItem BackItem;
    public DestroyGroup Group;


    /// <summary>
    /// A group node returns its first node's item, which the controller makes the super item that
    /// spawned the group.
    /// </summary>
    public BaseItem GetItem()
    {
        return NodeType == DestroyNodeType.Item ? Item : Group.Nodes[0].Item;
    }
}
