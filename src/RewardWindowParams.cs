/*
 * Carries the reward kind and amount a reward window displays, plus an action to run once that
 * window closes.
 */
using System;
using Windows;
using Rewards;

public class RewardWindowParams : BaseWindowParams
{
	public RewardType RewardType;
	public int Count;
	public Action OnClosedCallback;
	public RewardWindowParams(RewardType rewardType, int count, Action onClosedCallback)
	{
		RewardType = rewardType;
		Count = count;
		OnClosedCallback = onClosedCallback;
	}
}
