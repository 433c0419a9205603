/*
 * Runs the gold cat step of a match-3 field by gathering only gold cats, moving them through the
 * base mechanic's coroutine, then flagging completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.GameField;
using DrareRen.Match3;
using Utils.Extensions.Coroutines;

namespace Game_Legacy.Mechanics
{
    public class GoldCatMechanic : CatMechanic
    {
        public GoldCatMechanic(IField fieldRepository, ItemsPriority itemsPriority) : base(fieldRepository, itemsPriority)
        {
        }

        public override MechanicType MechanicType => MechanicType.GoldCat;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var snakes = GetCats(new List<CatType>() { CatType.Gold });
            // The move coroutine runs with the Local execution space, and onFieldChanged is passed
            // straight to it.
            yield return MoveCats(snakes, onFieldChanged).Execute(ExecutingSpace.Local);
            IsCompleted = true;
        }
    }
}
