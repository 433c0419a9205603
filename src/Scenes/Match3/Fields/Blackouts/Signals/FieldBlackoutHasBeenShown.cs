using Zenject;

namespace Scenes.Match3.Fields.Blackouts.Signals
{
    /// <summary>
    /// Fired when the field's blackout (a tutorial step's dimming) has been shown.
    /// </summary>
    public class FieldBlackoutHasBeenShown : Signal<FieldBlackoutHasBeenShown>
    {
    }
}
