// The saved progress through the current portal (no file of the project held it), written from its callers: a won
// (or skipped) portal level is recorded with EndLevel, and a finished portal starts over with ResetProgress.
using System.Collections.Generic;
using Match3;
using Newtonsoft.Json;

namespace Models.Roots.Players.Progress.Portals
{
    public class PortalProgressModel : ModelNode
    {
        [JsonProperty("levels")]
        public List<LevelProgress> Levels = new List<LevelProgress>();

        /// <summary>
        /// The progress of the portal's next level (one past the levels played).
        /// </summary>
        public LevelProgress GetCurrentLevel()
        {
            var current = Levels.Find(level => !level.IsCompleted);
            if (current == null)
            {
                current = new LevelProgress();
                Levels.Add(current);
            }
            return current;
        }

        /// <summary>
        /// Records the result on the current level: a win counts, and its score and stars are kept when higher.
        /// </summary>
        public void EndLevel(Match3LevelResult result)
        {
            var level = GetCurrentLevel();
            if (result.IsWin)
            {
                level.WinsCount++;
                if (result.Score > level.Score)
                    level.Score = result.Score;
                if (result.Stars > level.Stars)
                    level.Stars = result.Stars;
            }
            SetDirty();
        }

        public void ResetProgress()
        {
            Levels.Clear();
            SetDirty();
        }
    }
}
