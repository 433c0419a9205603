/*
 * Highlights a list of hintable items after a delay, running the wait as a coroutine on the
 * HintView. Every StartHint overload first stops the current hint. The coordinates overload turns
 * coordinates into items through the field model and hands them to the list overload. That
 * overload stores the list and calls the delay overload to start the coroutine. StopHint cancels
 * the pending coroutine and ends the hint on every stored item. Initialize and Dispose add and
 * remove the StartHint and StopHint event handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Hint.EventHandlers;
using Mitaro.TreasureHunters.Game.Tutorials.Hints.View;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Hint
{
    public class HintController : IInitializable, IDisposable
    {
        readonly HintView _view;
        readonly IFieldModel _fieldModel;
        
        Coroutine _hintCoroutine;

        /// <summary>
        /// The list survives StopHint, so calling the delay overload alone replays the last set of
        /// items.
        /// </summary>
        List<BaseItem> _hintItems = new List<BaseItem>();

        public HintController(HintView view, IFieldModel fieldModel)
        {
            _view = view;
            _fieldModel = fieldModel;
        }
        
        public void Initialize()
        {
            EventSubscriptions.Add<StartHint>();
            EventSubscriptions.Add<StopHint>();
        }
        
        public void Dispose()
        {
            EventSubscriptions.Remove<StartHint>();
            EventSubscriptions.Remove<StopHint>();
        }
        
        public void StartHint(List<BaseItem> hintItems, float delay = 4f)
        {
            StopHint();
            // Stores the caller's list itself, not a copy. Later changes by the caller reach the
            // hint, and ClearItems empties the caller's list too.
            _hintItems = hintItems;
            StartHint(delay);
        }

        public void StartHint(List<ItemCoords> coords, float delay = 4f)
        {
            StopHint();
            var items = new List<BaseItem>();
            coords.ForEach(c =>
            {
                // Each cell's Item is taken as is; a null item stays in the list and is skipped
                // later by the null checks.
                items.Add(_fieldModel.GetCell(c).Item);
            });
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
            {
                _view.StopCoroutine(_hintCoroutine);
            }

            // Only non-null items with the Hintable property are touched; every other entry stays
            // in the list unchanged.
            foreach (var item in _hintItems)
            {
                if (item != null && item.HasProperty(ItemProperty.Hintable))
                {
                    item.GetHintableProperty().StopHint();
                }
            }
        }

        public void ClearItems()
        {
            _hintItems.Clear();
        }
        
        IEnumerator StartHintCoroutine(float delay)
        {
            // With the default delay, items light up 4 seconds after the call. WaitForSeconds
            // counts scaled game time.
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
