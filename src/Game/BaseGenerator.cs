/*
 * Contract for field generators that are set up from level data, asked repeatedly to produce an
 * item, and then disposed.
 */
namespace Game
{
	public abstract class BaseGenerator
	{
		public abstract GeneratorType GeneratorType
		{
			get;
		}

		public abstract void Initialize(BaseGeneratorData data);
		public abstract BaseItem TryToGenerate(BaseGenerationSettings settings = null);

		public virtual void Dispose()
		{
		}
	}

	public class BaseGenerationSettings
	{
		public BaseGenerationSettings()
		{
		}
	}
}
