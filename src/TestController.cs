/*
 * On start, logs the runtime type name of each element in the injected holder's list.
 */
using UnityEngine;
using Zenject;

public class TestController : MonoBehaviour {
	[Inject]
	private PlayerPrefsDataHolder<TestRootData> _dataHolder;
	
	private void Start() {
		foreach (TestNodeData nodeData in _dataHolder.Data.InheritorsList) {
			Debug.Log(nodeData.GetType().Name);
		}
	}
}
