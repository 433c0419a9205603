/*
 * Declares one window's lifecycle: initialise it with parameters, then show, focus, position, hide
 * instantly, close or destroy it. It also exposes the window's type, its top panels switcher and
 * whether the user may close it.
 */
using UnityEngine;

namespace Windows
{
	public interface IWindowController
	{
		WindowType WindowType       { get; }

	    bool       IsUserCanCloseWindow { get; }
		bool 	   IsInitialized        { get; }

		void                Initialize                          (BaseWindowParams @params);

		void                OnClose                             ();

		void                OnFocus                             ();

		void               SetLocalPosition                    (Vector3 position);

		void                Show                             (bool value = true);

		void                HideInstantly                    ();

		void                Destroy                          ();

		TopPanelsSwitcher   GetTopPanelsSwitcher             ();
	}
}
