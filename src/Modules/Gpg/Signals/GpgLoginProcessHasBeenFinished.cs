using Zenject;

// Fired by GpgLoginer with whether the sign-in succeeded; GpgWindow reads it (no file of the project held it).
namespace GooglePlayGames.Signals
{
    public class GpgLoginProcessHasBeenFinished : Signal<GpgLoginProcessHasBeenFinished, bool>
    {
    }
}
