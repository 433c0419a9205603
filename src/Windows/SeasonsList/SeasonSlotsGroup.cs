/*
 * Groups inspector references for building season slots (a prefab, a parent transform, a vertical
 * offset and a scroll pane) with an injected instantiator that can create prefabs along with their
 * dependencies.
 */
using Feathers.Model;
using UnityEngine;
using Zenject;

namespace Windows.SeasonsList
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
