/*
 * Holds one grid cell: its objects (at most one per ObjectType), a tag the generator uses to
 * reserve or mark cells, a visibility flag that only goes one way, and an optional view. AddObject
 * hands the cell's coords to each object. TakeDamage sends each hit to one object by a fixed
 * priority.
 */
using System.Collections.Generic;
using System.Linq;
using Digger.PathFinding;

namespace Digger
{
    public class CellModel
    {
        public CellTag Tag;
        public CellCoords Coords;
        /// <summary>
        /// Keyed by type, so adding a second object of the same type throws ArgumentException.
        /// </summary>
        public Dictionary<ObjectType, ObjectModel> Objects = new Dictionary<ObjectType, ObjectModel>();

        private bool _isVisible;
        private CellView _view;

        public CellModel(CellCoords coords)
        {
            Coords = coords;
        }

        public bool IsVisible => _isVisible;

        public void SetView(CellView view)
        {
            _view = view;
        }

        public void ResetView()
        {
            _view = null;
        }

        public void AddObject(ObjectType objectType, ObjectModel objectModel)
        {
            Objects.Add(objectType, objectModel);
            objectModel.SetCoords(Coords);
        }

        public void AddObjectAndTag(ObjectType objectType, ObjectModel objectModel, CellTag tag)
        {
            AddObject(objectType, objectModel);
            Tag = tag;
        }

        /// <summary>
        /// Returns null both when the type is absent and when the stored object is not a T, because
        /// of the as cast.
        /// </summary>
        public T GetObject<T>(ObjectType objectType) where T : ObjectModel
        {
            if (!Objects.ContainsKey(objectType))
                return null;
            return Objects[objectType] as T;
        }

        public void RemoveObject(ObjectType objectType)
        {
            Objects.Remove(objectType);
        }

        public bool ContainsObject(ObjectType objectType)
        {
            return Objects.ContainsKey(objectType);
        }

        public bool IsReadyToBeVisible()
        {
            foreach (var kvp in Objects)
            {
                if(kvp.Key == ObjectType.Block || kvp.Key == ObjectType.InvulnerableBlock)
                    return false;
            }

            return true;
        }

        public ObjectModel GetFallableObject()
        {
            // With no fallable object, FirstOrDefault yields a default pair whose Value is null.
            return Objects.FirstOrDefault(o => o.Value.IsFallable).Value;
        }

        public bool ContainsNotFallableObject()
        {
            return Objects.Any(o => !o.Value.IsFallable);
        }
        
        public void TakeDamage(int value = 1, int iterations = 1)
        {
            // Each iteration hits one target: the block, else the booster, else the treasure is
            // collected. The cell is re-read every time, so once the block is gone from Objects,
            // later hits fall through to the next target.
            for (var i = 0; i < iterations; i++)
            {
                var blockModel = GetObject<BlockModel>(ObjectType.Block);
                if (blockModel != null)
                {
                    blockModel.TakeDamage(value, DamageContext.Default);
                }
                else
                {
                    var boosterModel = GetObject<BoosterModel>(ObjectType.Booster);
                    if (boosterModel != null)
                    {
                        boosterModel.TakeDamage(value, DamageContext.Default);
                    }
                    else
                    {
                        var treasureModel = GetObject<TreasureModel>(ObjectType.Treasure);
                        treasureModel?.Collect();
                    }
                }    
            }
        }

        public bool IsWalkable(SearchFeature searchFeature)
        {
            // && binds tighter than ||, so an empty cell is always walkable. Under OnlyBlocks, any
            // cell without a Block or InvulnerableBlock is walkable too, such as one holding only
            // a treasure.
            return Objects.Count == 0 || searchFeature == SearchFeature.OnlyBlocks && !ContainsObject(ObjectType.Block) && !ContainsObject(ObjectType.InvulnerableBlock);
        }

        public void HideTerraIncognita(bool withAnimation, int index = 0)
        {
            // Once visible, later calls return early, and a view is notified only if one is
            // attached at the first call.
            if(_isVisible)
                return;
            _isVisible = true;
            if(_view != null)
                _view.HideTerraIncognita(withAnimation, index);
        }
    }
}
