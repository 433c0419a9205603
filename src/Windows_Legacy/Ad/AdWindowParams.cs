/*
 * Input for AdWindow: the reward context to offer and a callback told on close whether the reward
 * was granted.
 */
using System;
using Ads_Legacy;

namespace Windows_Legacy.Ad
{
  public class AdWindowParams : BaseWindowParams
  {
    public AdsContext CallReason;
    public Action<bool> Callback;

    public AdWindowParams(AdsContext callReason, Action<bool> callback)
    {
      CallReason = callReason;
      Callback = callback;
    }
  }
}
