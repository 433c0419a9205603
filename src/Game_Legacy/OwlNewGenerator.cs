/*
 * Holds a generator model for a fixed cell and reports whether that cell can take a new item.
 * TryToGenerate always returns null; the class only exposes Coords and the CanGenerate check.
 */
using Game_Legacy.GameField;
using Match3.Models.Seasons.Levels.Generators.Cells;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V2;
using Missions.Parser.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;

namespace Game_Legacy
{
    public class OwlNewGenerator : BaseGenerator
    {
        private readonly IField _field;
        private OwlsGeneratorsV2Model _model;
        
        public OwlNewGenerator(IField field)
        {
            _field = field;
        }

        public override GeneratorType GeneratorType => GeneratorType.OwlNew;
        public Coords Coords => _model.Coords;

        public override void Initialize(GeneratorModel data)
        {
            _model = data as OwlsGeneratorsV2Model;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            return null;
        }

        /// <summary>
        /// True only when the cell has an item that is a Tile or a Bomb, the cell is not under
        /// blockers and is not any kind of hole.
        /// </summary>
        public bool CanGenerate()
        {
            var cell = _field.GetCell(_model.Coords);
            if (cell.Item != null && !cell.IsUnderBlockers() && !cell.IsAnyHole())
            {
                if (cell.Item.ItemId == ItemId.Tile || cell.Item.ItemId == ItemId.Bomb)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
