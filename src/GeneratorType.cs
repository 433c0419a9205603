/// <summary>
/// Five generator kinds valued 0 to 4; Owl is 0 and the default.
/// </summary>
public enum GeneratorType
{
	Owl,
	Bug,
	Cat,
	Bomb,
	Parrot
}
