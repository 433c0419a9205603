/*
 * Abstract base for drop generators, which build a BaseItem at given coordinates and position and
 * hold the items generator, field model and items pool for subclasses. Initialize subscribes to
 * the items generator's OnItemGenerated event and Dispose removes it, so the two calls should be
 * paired. Each generated item counts _itemsCountForNextGeneration down by one.
 */
using Mitaro.TreasureHunters.Game.Field;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public abstract class BaseDropGenerator
    {
        #region variables

        protected readonly IItemsGenerator _itemsGenerator;
        protected readonly IFieldModel _fieldModel;
        protected readonly IItemsPool _itemsPool;
        protected int _itemsCountForNextGeneration;

        #endregion


        #region constructors

        public BaseDropGenerator(IItemsGenerator itemsGenerator, IFieldModel fieldModel, IItemsPool itemsPool)
        {
            _itemsGenerator = itemsGenerator;
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
        }

        #endregion


        #region properties

        public abstract DropGeneratorType DropGeneratorType { get; }

        #endregion


        #region public methods

        public abstract BaseItem TryToGenerate(ItemCoords coords, Vector3 position);

        public virtual void Initialize(BaseLevelDropData data)
        {
            _itemsGenerator.OnItemGenerated += OnItemGenerated;
        }

        public virtual void Dispose()
        {
            _itemsGenerator.OnItemGenerated -= OnItemGenerated;
        }

        protected virtual void OnItemGenerated(BaseItem item)
        {
            // Once the counter is zero it stays at zero, so later generated items never push it
            // negative.
            if (_itemsCountForNextGeneration == 0) return;

            _itemsCountForNextGeneration--;
        }

        #endregion
    }
}
