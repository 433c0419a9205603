using Zenject;

// Fired when the map shows another season: from season, to season, and why (no file of the project held it);
// LevelsManager sets its levels and arrow up for the new season.
namespace Map.SeasonsSwitching.Signals
{
    public class SeasonHasBeenSwitched : Signal<SeasonHasBeenSwitched, int, int, SeasonSwitchingReason>
    {
    }
}
