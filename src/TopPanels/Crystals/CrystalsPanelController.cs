/*
 * Keeps the crystal count text on the top panel current: Awake subscribes to crystal changes,
 * Start writes the current count and OnDestroy unsubscribes. Unlike the coins panel, this panel
 * has no click behaviour.
 */
using Crystals;
using UnityEngine;
using Windows;
using Windows.Bank;
using Zenject;

namespace TopPanels.Crystals {
	public class CrystalsPanelController : TopPanelController {
		[Inject]
		private readonly ICrystalsController _crystalsController;
		[SerializeField]
		private TextMeshController _crystals;
		
		private void UpdateCrystals(int value) {
			_crystals.SetText(value.ToString());
		}
		
		private void Start() {
			UpdateCrystals(_crystalsController.GetCrystalsCount());
		}
		
		private void Awake() {
			_crystalsController.OnCrystalsChanged += UpdateCrystals;
		}
		
		private void OnDestroy() {
			_crystalsController.OnCrystalsChanged -= UpdateCrystals;
		}
	}
}
