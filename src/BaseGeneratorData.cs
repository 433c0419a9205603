/// <summary>
/// Serializable generator data holding the field cell the generator works on.
/// </summary>
[System.Serializable]
public class BaseGeneratorData
{
	public ItemCoords Coords;
}
