/*
 * Window with no behaviour of its own beyond BaseWindow; RateAppWindow opens it when the network
 * is unreachable.
 */
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.GameUpdate;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Scenes;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.NoInternet
{
	public class NoInternetWindow : BaseWindow
	{
		public NoInternetWindow()
		{

		}
	}
}
