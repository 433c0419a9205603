/// <summary>
/// Empty base for per-scene parameters, stored per scene and cast back by readers.
/// </summary>
public class BaseSceneParams
{
}
