/*
 * Publishes a TargetableItemClick for the owning item when it is clicked; Initialize must run
 * first.
 */
using UnityEngine;

public class DefaultTargetComponent : MonoBehaviour, ITargetComponent
{
	private BaseItem _item;

    public void Initialize()
    {
        _item = GetComponent<BaseItem>();
    }

    private void OnMouseDown()
    {
        EventPublisher.Publish(new Events.GameEvents.TargetableItemClick(_item));
    }
}
