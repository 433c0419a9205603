/// <summary>
/// None is 0, so a default ItemColor means no colour, not Red.
/// </summary>
public enum ItemColor
{
	None,
	Red,
	Blue,
	Green,
	White,
	Orange,
	Purple
}
