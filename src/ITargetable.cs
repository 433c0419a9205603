// The game's own code, written from its callers: marks an item that bonuses and clicks can
// target; it is stored under ItemProperty.Targetable.
public interface ITargetable : IItemProperty
{
}
