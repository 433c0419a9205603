/*
 * A scene component holding what WindowsController reads: the background, the input lock, the
 * window start position, the scale limits, and the priorities for each type.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowsView : MonoBehaviour
{
	/// <summary>
	/// A window opens in front when its priority is at least the front window's.
	/// </summary>
	[System.Serializable]
	public class WindowPriorityData
	{
		public WindowType WindowType;
		public int Priority;
	}
	
	public Renderer Background;
	public float BackgroundFadeSpeed;
	public Vector3 InitWindowPosition;
	public GameObject LockWindowCollider;
	
	public int DefaultWindowPriority;

	public float MaxWindowScale;
	public float MinWindowScale;
	
	public List<WindowPriorityData> WindowsPriority = new List<WindowPriorityData>();
}
