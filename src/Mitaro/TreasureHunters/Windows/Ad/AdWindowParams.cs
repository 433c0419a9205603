/*
 * Parameters for the ad window: which reward the ad is for, and a callback that is told on close
 * whether an ad was watched successfully.
 */
using System;
using Mitaro.TreasureHunters.Ads;

namespace Mitaro.TreasureHunters.Windows.Ad
{
  public class AdWindowParams : BaseWindowParams
  {
    public AdsContext CallReason;
    public Action<Boolean> Callback;

    public AdWindowParams(AdsContext callReason, Action<Boolean> callback)
    {
      CallReason = callReason;
      Callback = callback;
    }
  }
}
