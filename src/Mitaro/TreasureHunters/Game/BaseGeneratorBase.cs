/*
 * Abstract contract for generators: each reports a GeneratorType, is initialized from data, runs
 * Generate returning a bool, and may override the empty Dispose.
 */
namespace Mitaro.TreasureHunters.Game
{
    public abstract class BaseGeneratorBase
    {
        #region properties

        public abstract GeneratorType GeneratorType { get; }

        #endregion


        #region public methods

        public abstract void Initialize(BaseGeneratorBaseData data);

        public abstract bool Generate();

        public virtual void Dispose() { }

        #endregion
    }
}
