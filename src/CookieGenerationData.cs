/// <summary>
/// Holds no data or behavior.
/// </summary>
public class CookieGenerationData
{
}
