/*
 * Makes random field items play a flare effect at intervals for the whole game session. Initialize
 * starts an endless coroutine hosted by the FlareView MonoBehaviour, because this class is not one
 * and cannot run coroutines itself. Each cycle waits 1–3 seconds and gathers the flareable
 * properties of every cell item that is not under blockers. Each of them then gets a 5% chance to
 * flare, and chosen flares are spaced by short random delays.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Field;
using UnityEngine;
using Zenject;

namespace Game.Flares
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
            // The coroutine runs on the view, so it stops when that view's GameObject is destroyed
            // or deactivated, as with any Unity coroutine.
            _view.StartCoroutine(FlareCoroutine());
        }

        private IEnumerator FlareCoroutine()
        {
            float chance = 0.05f;
            while (true)
            {
                float pause = Random.Range(1f, 3f);
                yield return new WaitForSeconds(pause);

                List<IFlareable> flareableObjects = GetFlareableItems();

                foreach (var flareableObject in flareableObjects)
                {
                    // Unity's float Random.Range includes both ends, and a roll below 0.05 flares,
                    // so roughly one item in twenty flares per cycle.
                    float random = Random.Range(0f, 1f);
                    bool isFlare = random < chance;
                    if (!isFlare)
                    {
                        continue;
                    }

                    // Only chosen items wait here, so three chosen items flare 0.05–0.1 s apart
                    // rather than in the same frame.
                    float delay = Random.Range(0.05f, 0.1f);
                    yield return new WaitForSeconds(delay);
                    flareableObject.Flare();
                }
            }
        }

        /// <summary>
        /// Rebuilt every cycle from the current field, so items that appeared or got covered during
        /// the pause are taken into account.
        /// </summary>
        private List<IFlareable> GetFlareableItems()
        {
            var result = new List<IFlareable>();

            IFlareable shineProperty;
            Cell cell;

            for (int i = 0; i < _fieldModel.Cells.GetLength(0); i++)
            {
                for (int j = 0; j < _fieldModel.Cells.GetLength(1); j++)
                {
                    cell = _fieldModel.Cells[i, j];

                    if (cell.Item == null)
                    {
                        continue;
                    }

                    if (cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    shineProperty = cell.Item.GetFlareableProperty();

                    if (shineProperty != null)
                    {
                        result.Add(shineProperty);
                    }
                }
            }

            return result;
        }
    }
}
