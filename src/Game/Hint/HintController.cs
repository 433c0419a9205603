/*
 * Delays and shows hints on a list of field items: a StartHint overload stores the items, then a
 * coroutine run on the HintView waits the delay and calls StartHint on every item that has the
 * Hintable property. Each StartHint call first runs StopHint, which stops the pending coroutine
 * and the current items' hints, so only one hint is active at a time. Initialize and Dispose
 * register and remove the event handlers that start and stop hints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Game.Hint
{
    public class HintController : IInitializable, IDisposable
    {
        private readonly HintView _view;
        private readonly Field.IFieldModel _fieldModel;

        private Coroutine _hintCoroutine;
        private List<BaseItem> _hintItems = new List<BaseItem>();

        public HintController(HintView view, Field.IFieldModel fieldModel)
        {
            _view = view;
            _fieldModel = fieldModel;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.StartHint>();
            EventSubscriptions.Add<EventHandlers.StopHint>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.StartHint>();
            EventSubscriptions.Remove<EventHandlers.StopHint>();
        }

        public void StartHint(List<BaseItem> hintItems, float delay = 4f)
        {
            StopHint();

            _hintItems = hintItems;

            StartHint(delay);
        }

        public void StartHint(List<ItemCoords> coords, float delay = 4f)
        {
            StopHint();

            var items = new List<BaseItem>();

            // Cells whose Item is null add null entries, which both loops skip.
            coords.ForEach(c => items.Add(_fieldModel.GetCell(c).Item));

            StartHint(items, delay);
        }

        public void StartHint(float delay = 4f)
        {
            StopHint();

            // The controller is not a MonoBehaviour, so the coroutine runs on the view.
            _hintCoroutine = _view.StartCoroutine(StartHintCoroutine(delay));
        }

        public void StopHint()
        {
            if (_hintCoroutine != null)
            {
                _view.StopCoroutine(_hintCoroutine);
            }

            foreach (var item in _hintItems)
            {
                if (item != null && item.HasProperty(ItemProperty.Hintable))
                {
                    item.GetHintableProperty().StopHint();
                }
            }
        }

        /// <summary>
        /// StopHint leaves the item list in place; this empties it.
        /// </summary>
        public void ClearItems()
        {
            _hintItems.Clear();
        }

        private IEnumerator StartHintCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);

            foreach (var item in _hintItems)
            {
                if (item != null && item.HasProperty(ItemProperty.Hintable))
                {
                    item.GetHintableProperty().StartHint();
                }
            }
        }
    }
}
