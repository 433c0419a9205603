/// <summary>
/// Component form of flaring, with a separate Initialize that IFlareable lacks.
/// </summary>
public interface IFlareComponent
{
	void Flare();

	void Initialize();
}
