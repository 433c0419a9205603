/*
 * Contract for a single window. It reports its WindowType, whether the user can close it and
 * whether it is initialized, takes params in Initialize, and handles close, focus, position, show,
 * instant hide and destroy.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows {
	public interface IWindowController {
		WindowType WindowType { get; }
		bool IsUserCanCloseWindow { get; }
		bool IsInitialized { get; }

		void Initialize (BaseWindowParams @params);
		void OnClose ();
		void OnFocus ();
		void SetLocalPosition (Vector3 position);
		void Show (bool value);
		void HideInstantly ();
		void Destroy ();
		TopPanelsSwitcher GetTopPanelsSwitcher ();
	}
}
