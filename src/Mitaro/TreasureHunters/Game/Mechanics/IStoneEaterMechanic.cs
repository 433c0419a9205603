/*
 * One settable flag for whether the next stone-eater task should be shown.
 */
namespace Game.Mechanics
{
    public interface IStoneEaterMechanic
    {
        bool NeedToShowNextTask { get; set; }
    }
}
