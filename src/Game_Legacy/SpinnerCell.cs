/*
 * Board item that ignores hits: direct and neighbouring hits alike are only reported as a plain
 * false, zero signal, and nothing changes.
 */
using Game_Legacy.GameField.Events;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
    public class SpinnerCell : BaseItem
    {
        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }
    }
}
