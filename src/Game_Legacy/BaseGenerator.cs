/*
 * Abstract base for cell generators: a subclass reports its GeneratorType, is configured by
 * Initialize with a GeneratorModel, and produces an item from TryToGenerate;
 * BaseGenerationSettings is an empty settings type.
 */
using Match3.Models.Seasons.Levels.Generators.Cells;

namespace Game_Legacy
{
    public abstract class BaseGenerator
    {
        public abstract GeneratorType GeneratorType { get; }

        protected BaseGenerator()
        {
        }

        public abstract void Initialize(GeneratorModel data);

        public abstract BaseItem TryToGenerate(BaseGenerationSettings settings = null);

        public virtual void Dispose()
        {
        }
    }

    public class BaseGenerationSettings
    {
    }
}
