/*
 * Progress bar that is initialised from a StarsModel and advanced with the new and previous point
 * totals.
 */
using Match3.Models.Seasons.Levels.Stars;

namespace Match3.Scores.ProgressBars
{
    /// <summary>
    /// Интерфйс полоски прогресса
    /// </summary>
    public interface IProgressBar
    {
        void Initialize(StarsModel stars);
        void AddPoints(int newValue, int lastValue);
    }
}
