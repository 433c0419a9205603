/*
 * Shuffles the mixable items on the field. MixField marks the controller as mixing, plays the
 * tornado sound and starts a coroutine on the scene view. The coroutine permutes the coordinates
 * of all mixable items, fades them out, writes them into their new cells and positions, and fades
 * them in. It then clears the flag and invokes the callback. Fade start times are staggered per
 * cell in random order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Mixing;
using UnityEngine;

namespace Game.Mixing
{
    public class MixFieldController : IMixFieldController
    {
        private readonly MixFieldView _view;
        private readonly IFieldModel _fieldModel;
        private readonly PositionHelper _positionHelper;

        private bool _isMixing;

        public MixFieldController(MixFieldView view, IFieldModel fieldModel, PositionHelper positionHelper)
        {
            _view = view;
            _fieldModel = fieldModel;
            _positionHelper = positionHelper;
        }

        private enum AppearType
        {
            Appear,
            Dissappear
        }

        public bool IsMixing
        {
            get => _isMixing;
            private set => _isMixing = value;
        }
        
        public void MixField(Action callback)
        {
            IsMixing = true;
            Sound.SoundPlayer.Play(Sound.SoundType.BoosterTornado);
            // IsMixing stays true until the coroutine ends, about 1.3 seconds plus frame time
            // later.
            _view.StartCoroutine(MixFieldCoroutine(callback));
        }

        private IEnumerator MixFieldCoroutine(Action callback)
        {
            // Only items that are not under blockers and have the Mixerable property take part;
            // everything else keeps its cell.
            List<BaseItem> items = GetAllMixableItems();

            var coords = items.Select(c => c.Coords);
            var shuffledCoords = coords.ToList();
            // The shuffled list is a permutation of the original coordinates. Every cell that
            // gives up an item therefore receives another, and no cell needs clearing.
            shuffledCoords.ShuffleViaGameRandom();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Coords = shuffledCoords[i];
            }
            
            // The cells still hold the items at their old places here, so the items fade out where
            // the player last saw them.
            AppearItems(AppearType.Dissappear, shuffledCoords);
            
            // Lets the fade-out finish before items are moved.
            yield return new WaitForSeconds(0.7f);
            
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // The model and the visual position are updated together while the items are
                // hidden.
                _fieldModel.GetCell(item.Coords).Item = item;
                item.transform.localPosition = _positionHelper.GetLocalPosition(item.Coords, item.ItemType);
            }
            
            AppearItems(AppearType.Appear, shuffledCoords);
            
            yield return new WaitForSeconds(0.6f);
            
            IsMixing = false;
            callback?.Invoke();
        }

        /// <summary>
        /// Walks a fixed 9 by 9 grid, so the field is expected to be at least that size.
        /// </summary>
        private List<BaseItem> GetAllMixableItems()
        {
            List<BaseItem> mixableItems = new List<BaseItem>(81);
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    Cell cell = _fieldModel.Cells[i, j];
                    if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.HasProperty(ItemProperty.Mixerable) == false)
                    {
                        continue;
                    }
                    
                    mixableItems.Add(cell.Item);
                }
            }
            
            return mixableItems;
        }

        /// <summary>
        /// Builds the list of non-hole cells inside the given coordinates, shuffles it, and starts
        /// each item's animation with a delay of its index times 0.006 seconds. The tenth cell in
        /// the shuffled order starts at 9 × 0.006 = 0.054 s; with all 81 cells the last starts at
        /// 0.48 s.
        /// </summary>
        private void AppearItems(AppearType appearType, List<ItemCoords> coords)
        {
            Cell[,] cells = _fieldModel.Cells;
            float delay = 0.006f;
            int delayMultiplier = 0;
            List<ItemCoords> itemCoords = new List<ItemCoords>();

            for (var j = 0; j < 9; j++)
            {
                for (var i = 0; i < 9; i++)
                {
                    if (cells[i, j].IsAnyHole() == false) 
                    {
                        itemCoords.Add(new ItemCoords(i, j));
                    }
                }
            }

            // Keeps only cells that took part in the mix, so untouched items do not animate.
            itemCoords.RemoveAll(c => coords.Contains(c) == false);
            itemCoords.ShuffleViaGameRandom();
            
            foreach (var coord in itemCoords)
            {
                Cell cell = _fieldModel.Cells[coord.I, coord.J];
                if (cell.Item != null)
                { 
                    switch (appearType)
                    { 
                        case AppearType.Appear:
                            cell.Item.Appear(delayMultiplier * delay);
                            break;
                        case AppearType.Dissappear:
                            cell.Item.Dissapear(delayMultiplier * delay);
                            break;
                    }
                }
                // The multiplier advances even for an empty cell, leaving a gap in the timing.
                delayMultiplier++;
            }
        }
    }
}
