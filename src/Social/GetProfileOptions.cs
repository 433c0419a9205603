namespace Social
{
	/// <summary>
	/// Get profile options.
	/// </summary>
	public class GetProfileOptions
	{

	}
}
