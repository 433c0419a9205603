/// <summary>
/// Base list element type with one integer marked as a JSON field.
/// </summary>
public class TestNodeData : InheritorListElementPlayerPrefsData {
	[JsonField]
	public int BaseIntValue;
}
