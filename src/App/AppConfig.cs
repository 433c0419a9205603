/*
 * A Unity asset whose fields are set in the inspector: version strings and codes, a revision
 * number, and developer and replay flags. Each serialized field is exposed through a read-only
 * property, so code can read these values but not change them.
 */
using UnityEngine;

namespace App
{
	public class AppConfig : CustomScriptableObject
	{
		[SerializeField] private string _bundleVersion = string.Empty;
		[SerializeField] private int _bundleVersionCode;
		[SerializeField] private int _revision;
		[SerializeField] private string _testVersion = string.Empty;
		[SerializeField] private bool _isDeveloperMode;
		[SerializeField] private bool _isReplayMode;

		public string BundleVersion => _bundleVersion;
		public int BundleVersionCode => _bundleVersionCode;
		public int Revision => _revision;
		public string TestVersion => _testVersion;
		
		public bool IsDeveloperMode => _isDeveloperMode;
		public bool IsReplayMode => _isReplayMode;
	}
	
}
