using Zenject;
using Match3.Items;

namespace Match3.Scores.Signals
{
    /// <summary>
    /// Fired with a destroyed item whose score is to be added.
    /// </summary>
    public class CheckScoreForItem : Signal<CheckScoreForItem, IItem>
    {
    }
}
