/*
 * Fills a row of leaderboard slots from a list of person data, and defines that data holder.
 */
using System.Collections.Generic;
using Avatar;
using Facebook.Unity;
using Social_Legacy;
using UnityEngine;
using Zenject;

namespace Windows_Legacy
{
    public class TopController : MonoBehaviour
    {
        [SerializeField] private List<TopPerson> _persons = new List<TopPerson>();

        public void Initialize(List<TopPersonData> personsData)
        {
            // The number of slots drives the loop, so personsData needs at least as many entries:
            // extra entries are ignored, and a shorter list throws.
            for (int i = 0; i < _persons.Count; i++)
            {
                _persons[i].Initialize(i, personsData[i]);
            }
        }
    }

    public class TopPersonData 
    {
        public string Id;
        public string Name;
        public string PictureUrl;
        public int Score;
        public TopPersonType PersonType;

        public TopPersonData()
        {
            
        }

        public TopPersonData(string id)
        {
            Id = id;         
        }
    }
}
