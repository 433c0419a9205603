/*
 * Turns random plain pieces into special ones on request. It walks all 81 cells of the 9×9 grid
 * and skips cells under blockers and empty cells. Eligible cells hold an item whose superable
 * property is still the simple type. For each of those it draws a random number that may map to
 * one of four super types, marked as a change in combination.
 */
using Game.Field.Events;

namespace Game.Field.EventHandlers
{
    public class GenerateRandomSuperTiles : IEventHandler<GenerateRandomSuperTilesRequested>
    {
        private readonly IFieldModel _fieldModel;

        public GenerateRandomSuperTiles(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        public void Handle(GenerateRandomSuperTilesRequested eventMessage)
        {
            for(int i = 0; i < 9; i++)
            {
                for(int j = 0; j < 9; j++)
                {
                    var cell = _fieldModel.Cells[i, j];
                    if(cell.IsUnderBlockers())
                    {
                        continue;
                    }
                    var item = cell.Item;
                    if(item == null)
                    {
                        continue;
                    }
                    var superable = item.GetSuperableProperty();
                    // Pieces that are already special keep their type, so repeated requests never
                    // overwrite an existing special type.
                    if(superable == null || superable.SuperType != SuperType.Simple)
                    {
                        continue;
                    }

                    // Only draws of 0 to 3 change the type, and any other value from this range
                    // leaves the piece simple, so only some eligible pieces are upgraded per
                    // request.
                    var randomValue = GameRandom.Range(0, 8);
                    switch(randomValue)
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
