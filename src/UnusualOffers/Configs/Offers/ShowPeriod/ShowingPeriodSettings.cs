/*
 * Serializable entry pairing a string id and an integer show period with a list of windows-queue
 * call reasons.
 */
using System;
using System.Collections.Generic;
using Map.WindowsQueues;

namespace UnusualOffers.Configs.Offers.ShowPeriod
{
	[Serializable]
	public class ShowingPeriodSettings
	{
		public string Id;
		public int ShowPeriod;
		public List<WindowsQueueCallReason> CallReasons = new List<WindowsQueueCallReason>();
	}
}
