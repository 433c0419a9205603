using System;

// The rewrite's members of the lives gift window's params (no file of the project held them), written from their
// callers: the rewrite's sections hand the close callback, which they read as OnClose, to the closing window. It is
// the callback the params were made with.
namespace Windows.LivesGift
{
	public partial class LivesGiftWindowParams : IWindowParams
	{
		public Action OnClose
		{
			get { return Callback; }
		}
	}
}
