/// <summary>
/// Text rendering effect; None is 0, the value of unset fields.
/// </summary>
public enum TextMeshEffect
{
    None,
    Shadow,
    Outline,
}
