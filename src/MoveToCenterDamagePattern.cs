/*
 * Damages a group's nodes all at once, first sliding their items to a centre item when allowed.
 * Moving happens only when no node carries its own group and, for each item, its cell is not under
 * blockers, it has no super type, and, if colorable, it can be destroyed in combination. Otherwise
 * the nodes are damaged in place. A counter tracks moves in flight, and the coroutine polls at the
 * end of each frame until every move callback has fired.
 */
using System.Collections;
using DG.Tweening;
using Events.GameEvents;

public class MoveToCenterDamagePattern : BaseDamagePattern
{
	private readonly Field _field;
	
	private MoveToCenterDamagePatternParams _params;

    private int _countOfMovingItems;

	public MoveToCenterDamagePattern(Field field)
	{
		_field = field;
	}
	
	public override IEnumerator DealDamage(BaseDamagePatternParams @params)
	{
		_params = @params as MoveToCenterDamagePatternParams;

        // Zeroed on each call so only this call's moves are counted.
        _countOfMovingItems = 0;

		if (CanMoveToCenter(_params.Nodes) && _params.Center != null)
		{
			StartMovingItemsToCenter(_params.Nodes, _params.Center);
		}

        // Damage waits for every started move; if a move's callback never fires, this loop does
        // not end.
        while (_countOfMovingItems != 0)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        _params.Nodes.ForEach(c => EventPublisher.Publish(new DealDamageToNode(c)));
    }
	
	private bool CanMoveToCenter(System.Collections.Generic.List<DestroyNode> nodes)
	{
		foreach (var node in nodes)
		{
			// A node that carries a group stops the whole set from moving.
			if (node.Group != null) return false;
			if (!CanMoveToCenter(node.Item)) return false;
		}
		
		return true;
	}
	
	private bool CanMoveToCenter(BaseItem item)
	{
		if (_field.GetCell(item.Coords).IsUnderBlockers()) return false;
		
		var superable = item.GetSuperableProperty();
		if (superable != null && superable.SuperType != SuperType.None) return false;
		
		var colorable = item.GetColorableProperty();
		if (colorable != null && !colorable.CanBeDestroyedInCombination) return false;
		
		return true;
	}

    private void StartMovingItemsToCenter (System.Collections.Generic.List<DestroyNode> nodes, BaseItem center)
    {
        foreach (var node in nodes)
        {
            // Counted before the move starts, so the callback's decrement always has a matching
            // increment.
            _countOfMovingItems++;
            node.Item.MoveItemToCenterOfCombination(center.Coords, OnItemMoveFinished);
            // Tile.Damage skips its default explosion for this source and then resets it.
            node.Item.SetDamageSource(DamageSource.PartOfAnimatedCombination);
        }
    }
    
    private void OnItemMoveFinished ()
    {
        _countOfMovingItems--;
    }
}
