/*
 * Deals damage for a MatchesContainer as a coroutine that takes a completion callback;
 * IsDestroying is read-only and OnItemDestroyed is a settable callback taking a BaseItem.
 */
using System;
using System.Collections;
using Game_Legacy.Matches;
using Game;

namespace Game_Legacy.Damage
{
    public interface IDamageDealer
    {
        Action<BaseItem> OnItemDestroyed { get; set; }
        bool IsDestroying { get; }

        IEnumerator CoDealDamage(MatchesContainer container, Action callback);
    }
}
