using Zenject;

namespace Scenes.Match3.Bonuses.Signals
{
    /// <summary>
    /// Fired when a selected bonus starts acting on the field.
    /// </summary>
    public class BonusStartedBeingUsed : Signal<BonusStartedBeingUsed>
    {
    }
}
