/*
 * Holds the ring order in which PopupWindowsController offers popups; NonSerialized keeps saved
 * prefab data from replacing this list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PopupWindows
{
	public class PopupWindowsView : MonoBehaviour
	{
		// порядок показа важен
		[System.NonSerialized]
		public List<PopupWindowType> OffersWindows = new List<PopupWindowType> { PopupWindowType.NoviceOffer, PopupWindowType.LivesGift, PopupWindowType.FairytaleOffer, PopupWindowType.Invite, PopupWindowType.AdventureOffer };
	}
}
