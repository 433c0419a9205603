/*
 * Event asking for a window of a given type; the handler calls Callback with that type and the
 * created GameObject.
 */
using System;
using UnityEngine;
using Windows;

namespace Events.WindowsEvents
{
    public class WindowRequested
	{
		public WindowRequested(WindowType windowType, Action<WindowType,GameObject> callback)
		{
			Callback = callback;
			WindowType = windowType;
		}

		public Action<WindowType, GameObject> Callback { get; private set; }
		public WindowType WindowType { get; private set; }
	}
}
