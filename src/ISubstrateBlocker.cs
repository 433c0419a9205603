// The game's own code, written from its callers: marks an item that shields the substrate under
// it from damage; it is stored under ItemProperty.SubstrateBlocker.
public interface ISubstrateBlocker : IItemProperty
{
}
