/*
 * Finds a route between two cells of the ground model. Each FindPath call builds a fresh Node
 * grid, with walkability decided by the search feature. It then runs a recursive depth-first
 * search that tries neighbours in ascending F order and stops at the first neighbour that is the
 * target. The route is read back by following ParentNode links from the target.
 */
using System.Collections.Generic;

namespace Digger.PathFinding
{
    public class PathFinder
    {
        private readonly GroundModel _groundModel;
        private int _width;
        private int _height;
        private Node[,] _nodes;
        private Node _startNode;
        private Node _endNode;
        private SearchParameters _searchParameters;

        public PathFinder(GroundModel groundModel)
        {
            _groundModel = groundModel;
        }

        public List<CellCoords> FindPath(SearchParameters searchParameters)
        {
            _searchParameters = searchParameters;

            InitializePathFinder();

            var path = new List<CellCoords>();

            var success = Search(_startNode);

            // When no route exists, the method returns the empty list.
            if (success)
            {
                Node node = _endNode;

                // The start node is closed before any neighbour scan, so it never gets a parent
                // and the walk stops there. The path holds every step after the start, up to and
                // including the target.
                while (node.ParentNode != null)
                {
                    path.Add(node.Coords);
                    node = node.ParentNode;
                }

                // Links are followed target first, so reversing puts the first step at index 0.
                path.Reverse();
            }

            return path;
        }

        private void InitializePathFinder()
        {
            InitializeNodes(_groundModel.Cells);
            _startNode = _nodes[_searchParameters.StartCoords.Column, _searchParameters.StartCoords.Row];
            _startNode.State = NodeState.Open;
            _endNode = _nodes[_searchParameters.EndCoords.Column, _searchParameters.EndCoords.Row];
        }

        private void InitializeNodes(CellModel[,] cells)
        {
            // Dimension 0 is the column (x) and dimension 1 is the row (y), which matches how
            // nodes are indexed by Column and then Row.
            _width = cells.GetLength(0);
            _height = cells.GetLength(1);
            _nodes = new Node[_width, _height];

            for (int y = 0; y < _height; y++)
            {
                for (int x = 0; x < _width; x++)
                {
                    _nodes[x, y] = new Node(x, y, cells[x, y].IsWalkable(_searchParameters.SearchFeature), _searchParameters.EndCoords);
                }
            }
        }

        private bool Search(Node currentNode)
        {
            currentNode.State = NodeState.Closed;
            var nextNodes = GetAdjacentWalkableNodes(currentNode);
            // The lowest F is tried first. When the step costs are equal, this favours the
            // neighbour with the smallest H.
            nextNodes.Sort((node1, node2) => node1.F.CompareTo(node2.F));
            foreach (var nextNode in nextNodes)
            {
                // Success is declared as soon as the target is among the neighbours. The neighbour
                // scan has already set the target's ParentNode, which the read-back relies on.
                if (nextNode.Coords == _endNode.Coords)
                {
                    return true;
                }
                else
                {
                    if (Search(nextNode)) // Note: Recurses back into Search(Node)
                        return true;
                }
            }
            return false;
        }

        private List<Node> GetAdjacentWalkableNodes(Node fromNode)
        {
            List<Node> walkableNodes = new List<Node>();
            List<CellCoords> nextLocations = fromNode.Coords.GetAdjacentCoords();

            foreach (var coordinates in nextLocations)
            {
                int x = coordinates.Column;
                int y = coordinates.Row;

                // Skip if the location is invalid
                if (x < 0 || x >= _width || y < 0 || y >= _height)
                    continue;

                Node node = _nodes[x, y];

                if (!node.IsWalkable)
                    continue;

                // Ignore already checked
                if (node.State == NodeState.Closed)
                    continue;

                // An already open node is re-parented and offered again only when gTemp comes out
                // below its current G.
                if (node.State == NodeState.Open)
                {
                    float traversalCost = Node.GetTraversalCost(node.Coords, node.ParentNode.Coords);
                    float gTemp = fromNode.G + traversalCost;

                    if (gTemp < node.G)
                    {
                        node.ParentNode = fromNode;
                        walkableNodes.Add(node);
                    }
                }
                else
                {
                    // An untested node gets fromNode as its parent, which sets its G, and becomes
                    // open.
                    node.ParentNode = fromNode;
                    node.State = NodeState.Open;
                    walkableNodes.Add(node);
                }
            }

            return walkableNodes;
        }
    }
}
