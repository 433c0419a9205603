/*
 * Progress bar initialised from the game parameters and task data.
 */
namespace Game.Score
{
    public interface IProgressBar
    {
        void Initialize(GameParams gameParams, TaskData task);
    }
}
