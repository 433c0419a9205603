/*
 * Root prefs data whose default list holds one base element and one derived element.
 */
using System.Collections.Generic;

[JsonField]
public class TestRootData : IPlayerPrefsData {
	[JsonField]
	[ListWithInheritors]
	public List<TestNodeData> InheritorsList = new List<TestNodeData>() { new TestNodeData(), new TestNodeInheritData() };
}
