/*
 * Developer toggle whose state is read from anywhere through the static IsTagsEnabled. It starts
 * switched off.
 */
using UnityEngine;
using Zenject;

namespace DevTools.Digger
{
	public class TagsSwitcher : MonoBehaviour
	{
		private static TagsSwitcher _instance;

		[Inject] private global::Digger.GroundView _groundView;
		[SerializeField] private ToggleButton _toggle;

		/// <summary>
		/// Reads whichever instance was enabled most recently, so one must have been enabled before
		/// this is read.
		/// </summary>
		public static bool IsTagsEnabled => _instance._toggle.Value;

		private void OnEnable()
		{
			_instance = this;
		}

		private void Start()
		{
			_toggle.Initialize(false, OnValueChanged);
			OnValueChanged(false);
		}

		private void OnValueChanged(bool value)
		{
		}
	}
}
