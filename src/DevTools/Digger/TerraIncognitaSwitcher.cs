/*
 * Developer toggle whose state is read from anywhere through the static IsTerraIncognitaEnabled.
 * Unlike the tags toggle, it starts switched on.
 */
using UnityEngine;
using Zenject;

namespace DevTools.Digger
{
	public class TerraIncognitaSwitcher : MonoBehaviour
	{
		private static TerraIncognitaSwitcher _instance;

		[Inject] private global::Digger.GroundView _groundView;
		[SerializeField] private ToggleButton _toggle;
		
		/// <summary>
		/// Reads whichever instance was enabled most recently, so one must have been enabled before
		/// this is read.
		/// </summary>
		public static bool IsTerraIncognitaEnabled => _instance._toggle.Value;

		private void OnEnable()
		{
			_instance = this;
		}

		private void Start()
		{
			_toggle.Initialize(true, OnValueChanged);
			OnValueChanged(true);
		}

		private void OnValueChanged(bool value)
		{
		}
	}
}
