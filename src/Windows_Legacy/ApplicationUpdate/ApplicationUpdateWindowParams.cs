/*
 * Input for ApplicationUpdateWindow: the opening reason, which tags analytics and decides the
 * auto-show count, and a callback run on close.
 */
using System;
using ApplicationUpdate;

namespace Windows_Legacy.ApplicationUpdate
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
