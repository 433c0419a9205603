using Match3;
using Zenject;

namespace Models.Roots.Players.Progress.Signals
{
    /// <summary>
    /// Fired with the result of each won level.
    /// </summary>
    public class UserWonLevel : Signal<UserWonLevel, Match3LevelResult>
    {
    }
}
