/*
 * Fills each configured TopPerson slot with the list entry at the same position, passing that
 * position as the rank.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Zenject;
using Avatar;
using Social;
using Extensions;

namespace Windows
{
    /// <summary>
    /// Контроллер топа
    /// </summary>
    public class TopController : MonoBehaviour
    {

        [SerializeField]
        private List<TopPerson> _persons = new List<TopPerson>();

        public void Initialize(List<TopPersonData> personsData)
        {
            // The list must hold at least as many entries as there are slots, or indexing throws.
            // Extra entries are ignored.
            for (var index = 0; index < _persons.Count; index++)
            {
                _persons[index].Initialize(index, personsData[index]);
            }
        }

    }

}
