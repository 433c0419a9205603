/*
 * One friend's best score keyed by ppid; the constructor takes score before uid.
 */
namespace SelmeTo.BestScores.Data
{
    public class BestScoreData
    {
        public string Uid;
        public int Score;

        public BestScoreData(int score, string uid)
        {
            Uid = uid;
            Score = score;
        }
    }
}
