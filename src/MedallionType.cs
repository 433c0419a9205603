/// <summary>
/// Three shapes plus Any, which is the last value, 3.
/// </summary>
public enum MedallionType
{
	Circle,
	Square,
	Triangle,
	Any
}
