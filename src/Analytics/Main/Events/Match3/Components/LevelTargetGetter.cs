/*
 * Packs task counts into one int, two decimal digits per task in enumeration order.
 */
using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Tasks;

namespace Analytics.Main.Events.Match3.Components
{
    public class LevelTargetGetter
    {
        public static int Get(IEnumerable<LevelTask> tasks)
        {
            int commonTargetNumber = 0;
            var capacity = 1;

            foreach (var task in tasks)
            {
                // Counts 5 and 12 give 5 + 1200 = 1205, and an empty list gives 0.
                commonTargetNumber += task.Count * capacity;
                capacity *= 100;
            }
            return commonTargetNumber;
        }
    }
}
