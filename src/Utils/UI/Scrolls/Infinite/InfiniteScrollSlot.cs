// The game's own scroll slot base (no file of the project held it), written from its callers: each slot shows the
// data entry the scroll hands it in Setup(object), and may be handed another entry later.
namespace Utils.UI.Scrolls.Infinite
{
    public abstract class InfiniteScrollSlot : MonoBeh
    {
        public abstract void Setup(object data);
    }
}
