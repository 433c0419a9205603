using Zenject;

namespace Scenes.Match3.Fields.Blackouts.Signals
{
    /// <summary>
    /// Fired when the field's blackout has been hidden.
    /// </summary>
    public class FieldBlackoutHasBeenHided : Signal<FieldBlackoutHasBeenHided>
    {
    }
}
