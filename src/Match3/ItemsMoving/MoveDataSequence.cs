using System.Collections.Generic;
using Match3.Items;

namespace Match3.ItemsMoving
{
    /// <summary>
    /// The path one item takes in a move, step by step; the last step is where it ends.
    /// </summary>
    public class MoveDataSequence
    {
        public readonly IItem Item;
        public readonly List<MoveData> Data;

        public MoveDataSequence(IItem item, params MoveData[] data)
        {
            Item = item;
            Data = new List<MoveData>(data);
        }
    }
}
