namespace Digger
{
    /// <summary>
    /// The game's own code, written from its callers: a reward tier of the digger run, reached
    /// with Score points; it gives Coins and a Discount (percent) on the season offer.
    /// </summary>
    public class DiggerRewardInfo
    {
        public int Id;
        public int Score;
        public int Coins;
        public int Discount;

        public DiggerRewardInfo(int id, int score, int coins, int discount)
        {
            Id = id;
            Score = score;
            Coins = coins;
            Discount = discount;
        }
    }
}
