/*
 * Zenject signal carrying best scores; its payload is null when the request failed.
 */
using SelmeTo.BestScores.Data;
using Zenject;

namespace SelmeTo.BestScores.Signals
{
    public class BestScoresHasBeenReceived : Signal<BestScoresHasBeenReceived, BestScoresData>
    {
        
    }
}
