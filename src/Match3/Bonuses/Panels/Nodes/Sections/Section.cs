/*
 * Base for a bonus node's section. Initialize stores the owning node for subclasses. The sprite
 * field may be left empty.
 */
using JetBrains.Annotations;
using tk2dRuntime.TileMap;
using UnityEngine;
using Utils;

namespace Match3.Bonuses.Panels.Nodes.Sections
{
    public abstract class Section : MonoBeh
    {
        [UsedImplicitly] [SerializeField] [CanBeNull] protected tk2dSprite _bonusSprite;
        [CanBeNull] protected BonusNode _bonusNode;

        public virtual void Initialize([NotNull] BonusNode bonusNode)
        {
            _bonusNode = bonusNode;
        }
    }
}
