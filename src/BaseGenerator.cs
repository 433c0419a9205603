/// <summary>
/// Contract for item generators: Initialize with data, then TryToGenerate returns an item or null;
/// Dispose does nothing by default.
/// </summary>
public abstract class BaseGenerator
{
	public abstract GeneratorType GeneratorType { get; }

	public abstract void Initialize(BaseGeneratorData data);
	public abstract BaseItem TryToGenerate(BaseGenerationSettings settings = null);

	public virtual void Dispose()
	{
	}
}

public class BaseGenerationSettings
{
}
