/*
 * Picks out the gold cats through the inherited lookup and yields the move step built for them,
 * marking the mechanic complete afterwards.
 */
using System.Collections;
using System.Collections.Generic;

public class GoldCatMechanic : CatMechanic {
    public GoldCatMechanic(Field fieldRepository, ItemsPriority itemsPriority) : base(fieldRepository, itemsPriority) {
    }

    public override MechanicType MechanicType => MechanicType.GoldCat;
    
    public override IEnumerator Execute() {
        var goldCat = new List<CatType>{CatType.Gold};
        var catToMove = GetCats(goldCat);
        yield return MoveCats(catToMove).Execute();
        // Set only when the enumerator is resumed after the yielded move, so it stays unset while
        // that step is pending.
        IsCompleted = true;
    }
}
