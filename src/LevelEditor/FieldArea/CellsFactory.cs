/*
 * Instantiates the "LevelEditor/CellPrefab" resource through Zenject's instantiator, which fills
 * the Cell's [Inject] fields, and returns its Cell component; callers still call Initialize.
 */
namespace LevelEditor.FieldArea
{
    using Scenes.Match3.Items;
    using UnityEngine;
    using Zenject;

    public class CellsFactory
    {
        private readonly IInstantiator _instantiator;

        public CellsFactory(
            IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }
        
        public Cell GetCell()
        {
            var gameObject = _instantiator.InstantiatePrefabResource("LevelEditor/CellPrefab");
            
            var cell = gameObject.GetComponent<Cell>();

            return cell;
        }
    }
}
