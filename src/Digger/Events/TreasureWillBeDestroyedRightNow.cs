/*
 * Event carrying a treasure's view and type just before the treasure is destroyed.
 */
namespace Digger.Events
{
    public class TreasureWillBeDestroyedRightNow
    {
        public TreasureView View;
        public TreasureModel.Type TreasureType;

        public TreasureWillBeDestroyedRightNow(TreasureView view, TreasureModel.Type treasureType)
        {
            View = view;
            TreasureType = treasureType;
        }
    }
}
