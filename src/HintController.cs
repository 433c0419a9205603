/*
 * Shows hints on field items after a delay, running the timer as a coroutine on the HintView. Each
 * StartHint overload funnels into the delay overload, which first stops any running hint. StopHint
 * cancels the pending coroutine and stops the hint on every stored item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintController
{
    private readonly HintView _view;
    private readonly Field _field;

    private Coroutine _hintCoroutine;
    private List<BaseItem> _hintItems = new List<BaseItem>();

    public HintController(HintView view, Field field)
    {
        _view = view;
        _field = field;
    }

    public void StartHint(List<BaseItem> hintItems, float delay = 4f)
    {
        // Stopping first ends the hints on the previous items before the list is replaced.
        StopHint();
        // The list is kept by reference, so ClearItems also empties the caller's list.
        _hintItems = hintItems;
        StartHint(delay);
    }

    /// <summary>
    /// Every coordinate is resolved to the item currently in that cell; an empty cell gives a null
    /// entry, which is skipped.
    /// </summary>
    public void StartHint(List<ItemCoords> coords, float delay = 4f)
    {
        StopHint();
        var items = new List<BaseItem>();
        coords.ForEach(c => items.Add(_field.GetCell(c).Item));
        StartHint(items, delay);
    }

    public void StartHint(float delay = 4f)
    {
        StopHint();
        _hintCoroutine = _view.StartCoroutine(StartHintCoroutine(delay));
    }

    public void StopHint()
    {
        if (_hintCoroutine != null)
            _view.StopCoroutine(_hintCoroutine);

        foreach (var item in _hintItems)
        {
            if (item != null && item.HasProperty(ItemProperty.Hintable))
                item.GetHintableProperty().StopHint();
        }
    }

    public void ClearItems()
    {
        _hintItems.Clear();
    }

    private IEnumerator StartHintCoroutine(float delay)
    {
        // The items are read after the delay, so any changes made to the list during the wait take
        // effect.
        yield return new WaitForSeconds(delay);

        foreach (var item in _hintItems)
        {
            if (item != null && item.HasProperty(ItemProperty.Hintable))
                item.GetHintableProperty().StartHint();
        }
    }
}
