/*
 * Destroys what a CombinationsContainer holds as a coroutine with a completion callback, reports
 * each destroyed item through OnItemDestroyed and exposes an IsDestroying flag.
 */
using Game.Combinations;
using System;
using System.Collections;

namespace Game.Damage
{
    public interface IDamageController
    {
        Action<BaseItem> OnItemDestroyed { get; set; }
        bool IsDestroying { get; }
        IEnumerator Destroy(CombinationsContainer container, Action callback);
    }
}
