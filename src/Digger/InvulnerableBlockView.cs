/*
 * Block view with no behaviour beyond reporting ObjectType.InvulnerableBlock.
 */
using UnityEngine;

namespace Digger
{
    public class InvulnerableBlockView : ObjectView
    {
        public override ObjectType ObjectType
        {
            get { return ObjectType.InvulnerableBlock; }
        }
    }
}
