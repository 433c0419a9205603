/*
 * Runs the gold cat turn as an enumerator: it gathers only gold cats, yields the move routine from
 * MoveCats(...).Execute(), then flags itself completed.
 */
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
    public class GoldCatMechanic : CatMechanic
    {
        #region Life Cycle

        public GoldCatMechanic(IFieldModel fieldRepository, ItemsPriority itemsPriority) : base(fieldRepository, itemsPriority)
        {
            
        }

        #endregion


        public override MechanicType MechanicType
        {
            get { return MechanicType.GoldCat; }
        }
        
        public override IEnumerator  Execute()
        {
            var snakes = GetCats(new List<CatType> {CatType.Gold});
            yield return MoveCats(snakes).Execute();
            // Set only after the yielded move routine returns control, so anything polling
            // IsCompleted sees it false while the move is pending.
            IsCompleted = true;
        }
    }
}
