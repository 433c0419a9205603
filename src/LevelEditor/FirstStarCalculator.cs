using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Tasks;
using Scenes.Match3.Scores;
using Zenject;

namespace LevelEditor
{
    /// <summary>
    /// The first star's score of a level: the points its goals give once each is reached, every goal item worth what
    /// the score table gives it while it is a goal (PointsIfInTask, or Points where that is -1); a goal without an item
    /// or a score entry adds nothing.
    /// </summary>
    public class FirstStarCalculator : IInitializable
    {
        public void Initialize()
        {
        }

        public static int CalculateFirstStarForTasks(List<LevelTask> tasks)
        {
            var sum = 0;
            foreach (var task in tasks)
            {
                var itemId = task.TaskId.ToItemType();
                var score = ScoreConstants.Scores.FirstOrDefault(s => s.ItemId == itemId);
                if (score == null)
                {
                    continue;
                }

                sum += task.Count * (score.PointsIfInTask != -1 ? score.PointsIfInTask : score.Points);
            }

            return sum;
        }
    }
}
