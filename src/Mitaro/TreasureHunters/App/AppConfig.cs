/*
 * Exposes build and mode settings from a Unity ScriptableObject asset as read-only properties.
 * Values come from the inspector through the serialized private fields. The string fields start
 * empty, and the rest default to zero or false.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.App {
	public class AppConfig : CustomScriptableObject {
		[SerializeField]
		private string _bundleVersion = string.Empty;
		
		[SerializeField]
		private int _bundleVersionCode;

		[SerializeField]
		private int _revision;
		
		[SerializeField]
		private string _testVersion = string.Empty;
		
		[SerializeField]
		private bool _isDeveloperMode;
		
		[SerializeField]
		private bool _isReplayMode;

		public string BundleVersion { get { return _bundleVersion; } }
		
		public int BundleVersionCode { get { return _bundleVersionCode; } }
		
		public int Revision { get { return _revision; } }
		
		public string TestVersion { get { return _testVersion; } }
		
		public bool IsDeveloperMode { get { return _isDeveloperMode; } }
		
		public bool IsReplayMode { get { return _isReplayMode; } }
	}
}
