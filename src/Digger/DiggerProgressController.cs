using UnityEngine;

namespace Digger
{
    /// <summary>
    /// The game's own code, written from its callers: what the player keeps between digger runs
    /// (best score, tutorial done, the reward tier of the last season offer bought), saved in
    /// PlayerPrefs.
    /// </summary>
    public class DiggerProgressController
    {
        private const string MAX_SCORE_KEY = "DiggerMaxScore";
        private const string TUTORIAL_COMPLETED_KEY = "DiggerTutorialCompleted";
        private const string PURCHASE_ID_KEY = "DiggerPurchaseId";

        public int MaxScore
        {
            get { return PlayerPrefs.GetInt(MAX_SCORE_KEY, 0); }
        }

        public bool IsTutorialCompleted
        {
            get { return PlayerPrefs.GetInt(TUTORIAL_COMPLETED_KEY, 0) == 1; }
        }

        public void SaveMaxScore(int score)
        {
            PlayerPrefs.SetInt(MAX_SCORE_KEY, score);
            PlayerPrefs.Save();
        }

        public void SaveTutorialCompleted()
        {
            PlayerPrefs.SetInt(TUTORIAL_COMPLETED_KEY, 1);
            PlayerPrefs.Save();
        }

        public void SavePurchaseId(int id)
        {
            PlayerPrefs.SetInt(PURCHASE_ID_KEY, id);
            PlayerPrefs.Save();
        }
    }
}
