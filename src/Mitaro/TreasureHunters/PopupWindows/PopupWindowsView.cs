/*
 * Holds a runtime-only list of popup window types grouped as offers; NonSerialized keeps Unity
 * from saving it or showing it in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.PopupWindows
{
	public class PopupWindowsView : MonoBehaviour
	{
		[System.NonSerialized]
		public List<PopupWindowType> OffersWindows = new List<PopupWindowType> {
			PopupWindowType.NoviceOffer, PopupWindowType.LivesGift, PopupWindowType.FairytaleOffer,
			PopupWindowType.Invite, PopupWindowType.AdventureOffer
		};
	}
}
