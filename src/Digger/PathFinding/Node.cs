/*
 * Search node for the grid path finder. It holds coordinates, walkability and a search state. H is
 * the straight-line distance to the target, G is the distance summed along the parent chain, and F
 * is their sum.
 */
using System;

namespace Digger.PathFinding
{
    public class Node
    {
        private Node parentNode;

        public Node(int x, int y, bool isWalkable, CellCoords endCoords)
        {
            Coords = new CellCoords(x, y);
            State = NodeState.Untested;
            IsWalkable = isWalkable;
            // Example: a node at column 3, row 4 with the target at 0,0 gets H = 5.
            H = GetTraversalCost(Coords, endCoords);
            G = 0;
        }

        public CellCoords Coords { get; private set; }

        public bool IsWalkable { get; set; }

        public float G { get; private set; }

        public float H { get; private set; }

        public NodeState State { get; set; }

        public float F
        {
            get { return G + H; }
        }

        public Node ParentNode
        {
            get { return parentNode; }
            set
            {
                parentNode = value;
                // Setting a parent recomputes G as the parent's G plus the step distance, so the
                // parent's own G must already be settled.
                G = parentNode.G + GetTraversalCost(Coords, parentNode.Coords);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}: {2}", Coords.Column, Coords.Row, State);
        }

        internal static float GetTraversalCost(CellCoords coords, CellCoords otherCoords)
        {
            int deltaX = otherCoords.Column - coords.Column;
            int deltaY = otherCoords.Row - coords.Row;

            // Euclidean distance in cells: a step of 1 column and 1 row costs about 1.414.
            return (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        }
    }
}
