/// <summary>
/// Server target; Release is 0, so it is the default value.
/// </summary>
public enum ServerType
{
    Release,
    Dev,
    Test
}
