/*
 * Randomly turns some Simple items on the field into super items on request. It visits cell
 * indices 0 to 8 in both dimensions and skips cells under blockers, empty cells, and items that
 * have no superable property or already have a super type. Each remaining item draws one random
 * number.
 */
namespace EventHandlers.GameEventHandlers
{
    public class GenerateRandomSuperTiles : IEventHandler<Events.GameEvents.GenerateRandomSuperTilesRequested>
    {
        private readonly Field _field;

        public GenerateRandomSuperTiles(Field field)
        {
            _field = field;
        }

        public void Handle(Events.GameEvents.GenerateRandomSuperTilesRequested eventMessage)
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (_field.Cells[i, j].IsUnderBlockers())
                    {
                        continue;
                    }

                    BaseItem item = _field.Cells[i, j].Item;
                    if (item == null)
                    {
                        continue;
                    }

                    ISuperable superableProperty = item.GetSuperableProperty();
                    if (superableProperty == null || superableProperty.SuperType != SuperType.Simple)
                    {
                        continue;
                    }

                    // Range with int arguments excludes the upper bound, so rand is 0 to 7. Values
                    // 0 to 3 each pick one super type and 4 to 7 leave the item Simple, so each
                    // type has a 1 in 8 chance and about half the items stay unchanged.
                    int rand = UnityEngine.Random.Range(0, 8);
                    switch (rand)
                    {
                        case 0:
                            superableProperty.SetSuperType(SuperType.Cross, SuperTypeSetReason.ChangeInCombination);
                            break;
                        case 1:
                            superableProperty.SetSuperType(SuperType.LongHorizontal, SuperTypeSetReason.ChangeInCombination);
                            break;
                        case 2:
                            superableProperty.SetSuperType(SuperType.LongVertical, SuperTypeSetReason.ChangeInCombination);
                            break;
                        case 3:
                            superableProperty.SetSuperType(SuperType.SuperLong, SuperTypeSetReason.ChangeInCombination);
                            break;
                    }
                }
            }
        }
    }
}
