/// <summary>
/// Six light patterns numbered implicitly from 0 (Horizontal) to 5 (Eight).
/// </summary>
public enum LightType
{
    Horizontal,
    Vertical,
    Cross,
    SixHorizontal,
    SixVertical,
    Eight
}
