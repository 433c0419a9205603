/*
 * Makes random field items play a flare effect at random moments. Initialize starts an endless
 * coroutine hosted on the scene's FlareView. Each pass waits one to three seconds, gathers the
 * flareable items from the field model's cells, and gives each item a five percent chance to
 * flare. A short pause comes before every flare, so several flares in one pass are staggered.
 */
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field;
using Zenject;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mitaro.TreasureHunters.Game.Flares
{
    public class FlareController : IInitializable
    {
        private readonly IFieldModel _fieldModel;
        private readonly FlareView _view;

        public FlareController(IFieldModel fieldModel, FlareView view)
        {
            _fieldModel = fieldModel;
            _view = view;
        }

        public void Initialize()
        {
            // Coroutines need a MonoBehaviour host, so the loop runs on the view and stops when
            // that object is deactivated or destroyed.
            _view.StartCoroutine(FlareCoroutine());
        }

        private IEnumerator FlareCoroutine()
        {
            var chance = 0.05f;
            while (true)
            {
                var pause = Random.Range(1f, 3f);
                yield return new WaitForSeconds(pause);
                // The list is rebuilt on every pass, so items added or cleared since the last pass
                // are picked up.
                var flareableObjects = GetFlareableItems();
                foreach (var flareableObject in flareableObjects)
                {
                    var random = Random.Range(0f, 1f);
                    var isFlare = random < chance;
                    if (!isFlare)
                    {
                        continue;
                    }
                    
                    var delay = Random.Range(0.05f, 0.1f);
                    yield return new WaitForSeconds(delay);
                    flareableObject.Flare();
                }
            }
        }

        private List<IFlareable> GetFlareableItems()
        {
            var list = new List<IFlareable>();            
            var cells = _fieldModel.Cells;

            var rowsCount = cells.GetLength(0);
            var colsCount = cells.GetLength(1);
            for (var i = 0; i < rowsCount; i++)
            {
                for (var j = 0; j < colsCount; j++)
                {
                    var cell = cells[i, j];
                    // Cells with no item or with blockers over them are skipped, as is any item
                    // whose flareable property is null.
                    if (cell.Item == null)
                        continue;
                    
                    if (cell.IsUnderBlockers())
                        continue;

                    var flareable = cell.Item.GetFlareableProperty();
                    if (flareable != null)
                    {
                        list.Add(flareable);
                    }
                }
            }

            return list;
        }
    }
}
