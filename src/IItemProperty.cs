// The game's own code, written from its callers: the common base of the item property
// interfaces (IColorable, IMovable, ITargetable, ...) kept in BaseItem's property table.
public interface IItemProperty
{
}
