/*
 * Makes field items flare at random. Initialize starts an endless coroutine on the FlareView that
 * waits 1 to 3 seconds each round. It then collects flareable items in cells not under blockers
 * and gives each one a 5% chance to flare.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.GameField;
using Zenject;
using UnityEngine;

namespace Game_Legacy.Flares
{
	public class FlareController : IInitializable
	{
		private readonly IField _field;

		private readonly FlareView _view;

		public FlareController(IField field, FlareView view)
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
			// Flare probability for each item in each round.
			float chance = 0.05f;
			while (true)
			{
				float pause = Random.Range(1f, 3f);
				yield return new WaitForSeconds(pause);
				List<IFlareable> flareableObjects = GetFlareableItems();
				foreach (IFlareable flareableObject in flareableObjects)
				{
					float random = Random.Range(0f, 1f);
					bool isFlare = random < chance;
					if (!isFlare)
					{
						continue;
					}
					float delay = Random.Range(0.05f, 0.1f);
					// Only items that flare wait 0.05 to 0.1 seconds first, which spreads flares
					// out within a round.
					yield return new WaitForSeconds(delay);
					flareableObject.Flare();
				}
			}
		}

		private List<IFlareable> GetFlareableItems()
		{
			List<IFlareable> flareableItems = new List<IFlareable>();
			foreach (Cell cell in _field.Cells)
			{
				if (cell.Item == null || cell.IsUnderBlockers())
				{
					continue;
				}
				IFlareable flareable = cell.Item.GetFlareableProperty();
				if (flareable != null)
				{
					flareableItems.Add(flareable);
				}
			}
			return flareableItems;
		}
	}
}
