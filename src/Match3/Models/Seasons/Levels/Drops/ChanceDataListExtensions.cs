using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Drops;

namespace Match3.Models.Seasons.Levels
{
    /// <summary>
    /// A copy of a chance table whose entries are copies too, so renaming the copy's subtypes
    /// leaves the table as it was. In the levels' namespace, where the generators' models see it.
    /// </summary>
    public static class ChanceDataListExtensions
    {
        public static List<ChanceData> Clone(this List<ChanceData> chances)
        {
            return chances.Select(c => new ChanceData(c.SubType, c.Chance)).ToList();
        }
    }
}
