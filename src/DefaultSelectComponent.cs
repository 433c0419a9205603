/*
 * Shows or hides a selection indicator and turns mouse input on the item into click and enter
 * events.
 */
using UnityEngine;
using DG.Tweening;
using Events.GameEvents;

public class DefaultSelectComponent : MonoBehaviour, ISelectComponent
{
    [SerializeField] private GameObject _indicator;

    private BaseItem _item;

    #region Public Methods

    public void Select(bool value)
    {
        _indicator.SetActive(value);
    }

    public void Initialize()
    {
        _item = GetComponent<BaseItem>();
    }

    #endregion

    #region Non-public methods

    private void OnMouseDown()
	{
        EventPublisher.Publish(new SelectableItemClick(_item));
	}

	private void OnMouseEnter()
	{
        // Enter is published only while the left button is held, so dragging across items reports
        // each one.
        if (!Input.GetMouseButton(0))
        {
            return;
        }
		EventPublisher.Publish(new SelectableItemEnter(_item));
	}

    #endregion
}
