/*
 * Destroys a combinations container as an IEnumerator that ends with a callback, and takes damage
 * for single items or nodes.
 */
using System;
using System.Collections;
using Game;
using Game.Combinations;
using Game.Damage;

public interface IItemsDestroyController
{
	/// <summary>
	/// A plain delegate property, not an event, so assigning it replaces any handler already
	/// attached.
	/// </summary>
	Action<BaseItem> OnItemDestroyed
	{
		get;
		set;
	}

	bool IsDestroying
	{
		get;
	}

	IEnumerator Destroy(CombinationsContainer container, Action callback);

	void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f);

	void DamageNode(DestroyNode node);
}
