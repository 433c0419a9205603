namespace DrareRen.Match3
{
    public static class EdgeTypeExtensions
    {
        /// <summary>
        /// The edge on the other side of a cell: Top and Bottom, Left and Right.
        /// </summary>
        public static EdgeType GetOppositeEdge(this EdgeType edgeType)
        {
            switch (edgeType)
            {
                case EdgeType.Top:
                    return EdgeType.Bottom;
                case EdgeType.Bottom:
                    return EdgeType.Top;
                case EdgeType.Left:
                    return EdgeType.Right;
                default:
                    return EdgeType.Left;
            }
        }
    }
}
