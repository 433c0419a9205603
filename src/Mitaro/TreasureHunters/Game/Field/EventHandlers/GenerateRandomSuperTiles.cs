/*
 * Turns some plain items into super items at random when a GenerateRandomSuperTilesRequested event
 * arrives. It walks a 9 by 9 block of the field model's cells and skips four kinds of cell: those
 * under blockers, those with no item, items without a superable property, and items whose super
 * type is already set. Each remaining item gets one random draw, and only some results change it.
 * The new type is tagged with the ChangeInCombination reason.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using JetBrains.Annotations;

namespace Mitaro.TreasureHunters.Game.Field.EventHandlers
{
    [UsedImplicitly]
    public class GenerateRandomSuperTiles : IEventHandler<GenerateRandomSuperTilesRequested>
    {
        private readonly IFieldModel _fieldModel;

        public GenerateRandomSuperTiles(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }
        
        public void Handle(GenerateRandomSuperTilesRequested eventMessage)
        {
            // The grid size is fixed here rather than read from the model, so Cells must be at
            // least 9 by 9 or the indexing below fails.
            const int iSize = 9;
            const int jSize = 9;

            for (var i = 0; i < iSize; i++)
            {
                for (var j = 0; j < jSize; j++)
                {
                    if (_fieldModel.Cells[i, j].IsUnderBlockers())
                    {
                        continue;
                    }
                    
                    var item = _fieldModel.Cells[i, j].Item;

                    if (item == null)
                    {
                        continue;
                    }

                    var superable = item.GetSuperableProperty();

                    if (superable == null || superable.SuperType != SuperType.Null)
                    {
                        continue;
                    }

                    // Only results 0 to 3 set a type (Cross, LongHorizontal, LongVertical,
                    // SuperLong), and any other result leaves the item plain. If the range yields
                    // 0 to 7, that is a one-in-two chance per item, split evenly over the four
                    // types.
                    switch (GameRandom.Range(0, 8))
                    {
                        case 0:
                            superable.SetSuperType(SuperType.Cross, SuperTypeSetReason.ChangeInCombination);
                            break;
                        
                        case 1:
                            superable.SetSuperType(SuperType.LongHorizontal, SuperTypeSetReason.ChangeInCombination);
                            break;
                        
                        case 2:
                            superable.SetSuperType(SuperType.LongVertical, SuperTypeSetReason.ChangeInCombination);
                            break;
                        
                        case 3:
                            superable.SetSuperType(SuperType.SuperLong, SuperTypeSetReason.ChangeInCombination);
                            break;
                    }
                }
            }
        }
    }
}
