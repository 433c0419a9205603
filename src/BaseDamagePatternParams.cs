/*
 * Shared params base: holds the nodes a pattern damages, starting as an empty list.
 */
using System.Collections.Generic;

public abstract class BaseDamagePatternParams
{
    public List<DestroyNode> Nodes = new List<DestroyNode>();
}
