/*
 * Plain data for one top row: FriendsPanel builds it for the player or a friend, and TopPerson
 * draws it. Score decides the order.
 */
using UnityEngine;

namespace Windows
{
    /// <summary>
    /// Информация о слоте игрока
    /// </summary>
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
