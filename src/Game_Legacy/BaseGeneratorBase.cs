/*
 * Abstract base for generators whose Generate takes no input and returns a bool, with an empty
 * virtual Dispose hook.
 */
using Match3.Models.Seasons.Levels.Generators.Cells;

namespace Game_Legacy
{
    public abstract class BaseGeneratorBase
    {
        public abstract GeneratorType GeneratorType { get; }

        protected BaseGeneratorBase()
        {
        }

        public abstract bool Generate();

        public virtual void Dispose()
        {
        }
    }
}
