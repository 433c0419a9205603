/// <summary>
/// Three item categories; Main is 0 and the default value.
/// </summary>
public enum ItemCategory
{
	Main,
	Blocker,
	Substrate
}
