using Scenes.Match3.Fields;

namespace Match3.ItemsMoving
{
    /// <summary>
    /// One step of an item's path: the cell it goes to and how (a plain slide or a portal hop).
    /// </summary>
    public class MoveData
    {
        public readonly Coords Coords;
        public readonly MovingType MovingType;

        public MoveData(Coords coords, MovingType movingType = MovingType.Classic)
        {
            Coords = coords;
            MovingType = movingType;
        }
    }
}
