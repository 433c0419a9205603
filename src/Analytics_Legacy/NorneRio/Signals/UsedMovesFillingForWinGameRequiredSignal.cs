/*
 * A Zenject signal fired with the win event just before it is sent.
 */
using Zenject;

namespace Analytics_Legacy.NorneRio.Signals
{
  public class UsedMovesFillingForWinGameRequiredSignal : Signal<UsedMovesFillingForWinGameRequiredSignal, NorneRioAnalyticsEvent>
  {
  }
}
