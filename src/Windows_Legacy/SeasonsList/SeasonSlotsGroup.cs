/*
 * Holds an injected instantiator plus inspector-set slot prefab, parent transform, vertical offset
 * and scroll pane; its Start method has an empty body.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Utils.Extensions;
using Zenject;

namespace Windows_Legacy.SeasonsList
{
    public class SeasonSlotsGroup : MonoBehaviour
    {
        [Inject] private readonly IInstantiator _instantiator;

        [SerializeField] private GameObject _slotPrefab;
        [SerializeField] private Transform _slotsParent;
        [SerializeField] private float _yOffset;
        [SerializeField] private GUIScrollPane _scrollPane;

        private void Start()
        {
           
        }
    }
}
