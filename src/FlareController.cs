/*
 * Runs an endless flare loop on the view. Every 1 to 3 seconds it collects flareable items from
 * cells that are not under blockers. Each of those items gets a 5 percent chance to flare, with a
 * 0.05 to 0.1 second wait before each flare.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class FlareController : IInitializable
{
    private readonly Field _field;
    private readonly FlareView _view;

    public FlareController(Field field, FlareView view)
    {
        _field = field;
        _view = view;
    }

    public void Initialize()
    {
        _view.StartCoroutine(FlareCoroutine());
    }

    private IEnumerator FlareCoroutine()
    {
        // Chance per item per pass. With 20 flareable items, about one flares on an average pass.
        var chance = 0.05f;
        while (true)
        {
            var pause = Random.Range(1f, 3f);
            yield return new WaitForSeconds(pause);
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
                // Waiting before each flare spreads out the flares of one pass. A pass with more
                // flares therefore takes longer before the next pause.
                yield return new WaitForSeconds(delay);
                flareableObject.Flare();
            }
        }
    }

    private List<IFlareable> GetFlareableItems()
    {
        var flareableItems = new List<IFlareable>();

        var cells = _field.Cells;
        var sizeI = cells.GetLength(0);
        var sizeJ = cells.GetLength(1);

        for (var i = 0; i < sizeI; i++)
        {
            for (var j = 0; j < sizeJ; j++)
            {
                var cell = cells[i, j];
                // Empty cells and items hidden under blockers never flare.
                if (cell.Item == null)
                {
                    continue;
                }

                if (cell.IsUnderBlockers())
                {
                    continue;
                }

                var flareableItem = cell.Item.GetFlareableProperty();
                if (flareableItem != null)
                {
                    flareableItems.Add(flareableItem);
                }
            }
        }

        return flareableItems;
    }
}
