/*
 * Stone eater flag telling whether the next task needs showing.
 */
namespace Game_Legacy.Mechanics
{
    public interface IStoneEaterMechanic
    {
        bool NeedToShowNextTask { get; set; }
    }
}
