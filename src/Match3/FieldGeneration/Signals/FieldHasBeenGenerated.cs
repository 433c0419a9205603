using Zenject;

namespace Match3.FieldGeneration.Signals
{
    /// <summary>
    /// Fired when the level's field has been built.
    /// </summary>
    public class FieldHasBeenGenerated : Signal<FieldHasBeenGenerated>
    {
    }
}
