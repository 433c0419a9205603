using Zenject;

namespace Match3.Damage.Signals
{
    /// <summary>
    /// Fired when the damager starts a round of damage on the field.
    /// </summary>
    public class DamageProcessHasBeenStarted : Signal<DamageProcessHasBeenStarted>
    {
    }
}
