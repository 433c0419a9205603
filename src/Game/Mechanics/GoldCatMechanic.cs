/*
 * Moves only gold cats, reusing CatMechanic's shielding filter and MoveCats routine. IsCompleted
 * is set again after that routine, which already sets it once every jump has finished.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Field;

namespace Game.Mechanics
{
    public class GoldCatMechanic : CatMechanic
    {
        public GoldCatMechanic(IFieldModel fieldRepository, ItemsPriority itemsPriority) : 
            base(fieldRepository, itemsPriority)
        {
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.GoldCat; }
        }

        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            List<Cat> snakes = GetCats(new List<CatType>{CatType.Gold});
            yield return MoveCats(snakes, onFieldChanged).Execute();
            IsCompleted = true;
        }
    }
}
