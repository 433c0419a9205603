/*
 * Holds the popup rotation order. NonSerialized keeps Unity from saving the list, so the order
 * always comes from this initializer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PopupWindows {
    public class PopupWindowsView : MonoBehaviour {
        [System.NonSerialized] public List<PopupWindowType> OffersWindows = new List<PopupWindowType> {
            PopupWindowType.NoviceOffer,
            PopupWindowType.LivesGift,
            PopupWindowType.FairytaleOffer,
            PopupWindowType.Invite,
            PopupWindowType.AdventureOffer,
        };
    }
}
