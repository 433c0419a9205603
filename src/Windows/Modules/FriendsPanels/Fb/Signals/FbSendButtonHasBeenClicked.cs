/*
 * Signal carrying the friend rows that were selected when the send button was clicked.
 */
using System.Collections.Generic;
using Zenject;

namespace Windows.Modules.FriendsPanels.Fb.Signals
{
    public class FbSendButtonHasBeenClicked : Signal<FbSendButtonHasBeenClicked, List<FbFriendSlotData>>
    { }
}
