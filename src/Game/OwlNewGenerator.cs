/*
 * Tracks one configured cell for owls and reports whether an owl could be placed there;
 * TryToGenerate never creates an item. Initialize stores the data that Coords and CanGenerate
 * read, so it must run before either of them.
 */
using Game.Field;
using Game.Signals;

namespace Game
{
    public class OwlNewGenerator : BaseGenerator
    {
        public override GeneratorType GeneratorType { get { return global::Game.GeneratorType.OwlNew; } }
        public ItemCoords Coords { get { return _data.Coords; } }

        private IFieldModel _fieldModel;

        private OwlNewGeneratorData _data;

        public OwlNewGenerator(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        public override void Initialize(BaseGeneratorData data)
        {
            _data = data as OwlNewGeneratorData;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            return null;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public bool CanGenerate()
        {
            var cell = _fieldModel.GetCell(_data.Coords);

            // The cell qualifies only when it holds an item, has no blockers over it, is not a
            // hole, and its item is a Tile or a Bomb.
            if (cell.Item != null && !cell.IsUnderBlockers() && !cell.IsAnyHole())
            {
                if (cell.Item.ItemType == ItemType.Tile || cell.Item.ItemType == ItemType.Bomb)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
