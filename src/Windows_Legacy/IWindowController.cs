/*
 * Legacy window contract. It is initialized from BaseWindowParams, with IsInitialized reporting
 * that state, and it can be shown, focused, positioned, hidden instantly or destroyed. A flag says
 * whether the user may close it.
 */
using UnityEngine;
using Evtazo;
using DependencyInjections;
using Data;
using Data.Environment;
using Controllers;
using DG.Tweening;

namespace Windows_Legacy
{
	public interface IWindowController
	{
		WindowType WindowType { get; }
		bool IsUserCanCloseWindow { get; }
		bool IsInitialized { get; }
		void Initialize(BaseWindowParams @params);
		void OnClose();
		void OnFocus();
		void SetLocalPosition(Vector3 position);
		void Show(bool value);
		void HideInstantly();
		void Destroy();
		TopPanelsSwitcher GetTopPanelsSwitcher();
	}
}
