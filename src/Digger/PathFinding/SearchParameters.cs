/*
 * Input to PathFinder.FindPath: the start and end cells, plus the feature that decides which cells
 * count as walkable. The feature is Default unless one is given.
 */
namespace Digger.PathFinding
{
    public class SearchParameters
    {
        public SearchFeature SearchFeature;

        public SearchParameters(CellCoords startCoords, CellCoords endCoords, SearchFeature searchFeature = SearchFeature.Default)
        {
            StartCoords = startCoords;
            EndCoords = endCoords;
            SearchFeature = searchFeature;
        }

        public CellCoords StartCoords { get; set; }

        public CellCoords EndCoords { get; set; }
    }
}
