/*
 * Keeps per-level results and try counters and saves all of them as one comma-separated string
 * under the key cd. UpdateTryCounters runs once per attempt and resets counters in a fixed order,
 * revision over bundle over balance, so each counter measures tries since its own value last
 * changed.
 */
using System;
using Configs;
using Newtonsoft.Json;

namespace Models.Roots.Players.Progress
{
    public class LevelProgress : ModelNode
    {
        #region Json

        [JsonProperty("cd")]
        public string CompressedData
        {
            // Ten fields in a fixed order: Score 1200, Stars 3, one win, four tries, revision 2
            // tried twice, bundle normal tried twice and balance 5 tried once give
            // 1200,3,1,4,2,2,normal,2,5,1.
            get => string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}", this.Score, this.Stars, this.WinsCount, this.LevelTryCount, this.Revision, this.RevisionTryCount, this.Bundle, this.BundleTryCount, this.Balance, this.BalanceTryCount);
            set
            {
                var pUn = value.Split(',');

                // Parsing follows the same order; a short or non-numeric string throws partway
                // through, the error is logged, and fields assigned before the failure keep their
                // new values while the rest keep their old ones.
                try
                {
                    this.Score = int.Parse(pUn[0]);
                    this.Stars = int.Parse(pUn[1]);
                    this.WinsCount = int.Parse(pUn[2]);
                    this.LevelTryCount = int.Parse(pUn[3]);
                    this.Revision = int.Parse(pUn[4]);
                    this.RevisionTryCount = int.Parse(pUn[5]);
                    this.Bundle = pUn[6];
                    this.BundleTryCount = int.Parse(pUn[7]);
                    this.Balance = int.Parse(pUn[8]);
                    this.BalanceTryCount = int.Parse(pUn[9]);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
        }

        [JsonIgnore]
        public string Bundle = "normal";

        [JsonIgnore]
        public int Score;

        [JsonIgnore]
        public int Stars;

        [JsonIgnore]
        public int WinsCount;

        #endregion

        #region Для расчета Terminal Balance

        [JsonIgnore]
        public int Revision = 1;

        [JsonIgnore]
        public int LevelTryCount;

        [JsonIgnore]
        public int RevisionTryCount;

        [JsonIgnore]
        public int BundleTryCount;

        [JsonIgnore]
        public int Balance;

        [JsonIgnore]
        public int BalanceTryCount;

        /// <summary>
        /// A level counts as completed once it has at least one win.
        /// </summary>
        [JsonIgnore]
        public bool IsCompleted => this.WinsCount > 0;

        public void UpdateTryCounters(int balance, string bundle)
        {
            this.LevelTryCount++;

            // A new revision resets the lower counters to zero so the bundle and balance steps
            // below raise them to 1; for example, revision 1 becoming 2 with the same bundle and
            // balance leaves all three counters at 1.
            if (this.Revision != Config.Analytics.Revision)
            {
                this.Revision = Config.Analytics.Revision;
                this.RevisionTryCount = 1;
                this.BundleTryCount = 0;
                this.BalanceTryCount = 0;
            }
            else
            {
                this.RevisionTryCount++;
            }

            if (this.Bundle != bundle)
            {
                this.Bundle = bundle;
                this.BundleTryCount = 1;
                this.BalanceTryCount = 0;
            }
            else
            {
                this.BundleTryCount++;
            }

            if (this.Balance != balance)
            {
                this.Balance = balance;
                this.BalanceTryCount = 1;
            }
            else
            {
                this.BalanceTryCount++;
            }

            this.SetDirty();
        }
        #endregion
    }
}
