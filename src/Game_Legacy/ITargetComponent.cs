/*
 * Target component with a settable IsBlocked flag and an Initialize step.
 */
using Scenes.Match3.Items;

namespace Game_Legacy
{
    public interface ITargetComponent
    {
        bool IsBlocked { get; set; }
        void Initialize();
    }
}
