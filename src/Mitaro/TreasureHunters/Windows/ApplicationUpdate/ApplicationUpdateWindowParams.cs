/*
 * Parameters for the update window: where it was opened from, which drives analytics and show
 * counting, and a callback run when the window closes.
 */
using System;
using Mitaro.TreasureHunters.ApplicationUpdate;

namespace Mitaro.TreasureHunters.Windows.ApplicationUpdate
{
  public class ApplicationUpdateWindowParams : BaseWindowParams
  {
    public ApplicationUpdateCallReason CallReason;
    public Action Callback;

    public ApplicationUpdateWindowParams(ApplicationUpdateCallReason callReason, Action callback)
    {
      CallReason = callReason;
      Callback = callback;
    }
  }
}
