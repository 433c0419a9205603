/*
 * Plain data for one leaderboard entry: FriendsPanel fills it, and TopPerson reads Id, Name,
 * PictureUrl and Score from it to draw a slot.
 */
namespace Mitaro.TreasureHunters.Windows
{
    public class TopPersonData
    {
        public string Id;
        public string Name;
        public string PictureUrl;
        public int Score;
        public TopPersonType PersonType;

        public TopPersonData() {}

        public TopPersonData(string id)
        {
            Id = id;
        }
    }
}
