/// <summary>
/// Derived list element adding a second JSON-marked integer to the base.
/// </summary>
public class TestNodeInheritData : TestNodeData {
	[JsonField]
	public int InheritIntValue;
}
