using Zenject;

namespace Scenes.Match3.Bonuses.Signals
{
    /// <summary>
    /// Asks for the selected bonus to be used.
    /// </summary>
    public class UseSelectedBonus : Signal<UseSelectedBonus>
    {
    }
}
