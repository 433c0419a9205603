/*
 * Abstract contract for field generators: Initialize takes generator data, then TryToGenerate
 * returns a newly placed item or null.
 */
namespace Mitaro.TreasureHunters.Game
{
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
}
