/*
 * Contract for a level-wide generator that is set up from data and whose Generate reports whether
 * it placed anything this time.
 */
namespace Game
{
    public abstract class BaseGeneratorBase
    {
        public abstract GeneratorType GeneratorType
        {
            get;
        }

        public abstract void Initialize(BaseGeneratorBaseData data);
        public abstract bool Generate();

        public virtual void Dispose()
        {
        }
    }
}
