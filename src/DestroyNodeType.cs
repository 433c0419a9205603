/// <summary>
/// Separates a destroy node for one item (0) from a group (1).
/// </summary>
public enum DestroyNodeType
{
	Item,
	Group
}
