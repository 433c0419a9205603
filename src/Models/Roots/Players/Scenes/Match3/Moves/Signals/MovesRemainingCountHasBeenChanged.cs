namespace Models.Roots.Players.Scenes.Match3.Moves.Signals
{
    using Zenject;

    public class MovesRemainingCountHasBeenChanged : Signal<MovesRemainingCountHasBeenChanged, int>
    {
    }
}
