/*
 * Component holding an injected instantiator and inspector references to a slot prefab, a parent,
 * a vertical offset and a scroll pane. Its Start does no work.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.SeasonsList
{
    public class SeasonSlotsGroup : MonoBehaviour
    {
        [Inject]
		private readonly IInstantiator _instantiator;

        [SerializeField]
		private GameObject _slotPrefab;
		[SerializeField]
		private Transform _slotsParent;
		[SerializeField]
		private float _yOffset;
		[SerializeField]
		private GUIScrollPane _scrollPane;

        private void Start()
        {

        }
    }
}
