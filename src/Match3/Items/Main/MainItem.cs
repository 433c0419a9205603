/*
 * Abstract base that makes every main item declare its capability flags for color, selection,
 * movement, supers, substrate locking and mixing.
 */
using Scenes.Match3.Items;
using Utils.Extensions;

namespace Match3.Items.Main
{
    public abstract class MainItem : Item, IMainItem
    {
        public abstract bool IsColorable { get; }
        
        public abstract bool IsSelectable { get; }

        public abstract bool IsMovable { get; }

        public abstract bool IsSuperable { get; }

        public abstract bool DoesLockSubstrates { get; }

        public abstract bool IsMixerable { get; }
    }
}
