/*
 * Fills each serialized TopPerson slot with the data entry at the same index, passing that index
 * as its place, so personsData needs at least as many entries as there are slots.
 */
namespace Mitaro.TreasureHunters.Windows
{
    using System.Collections.Generic;
    using UnityEngine;

    public class TopController : MonoBehaviour
    {
        [SerializeField]
        private List<TopPerson> _persons = new List<TopPerson>();

        public void Initialize(List<TopPersonData> personsData)
        {
            for (var index = 0; index < _persons.Count; index++)
            {
                _persons[index].Initialize(index, personsData[index]);
            }
        }
    }
}
