// The game's own code, written from the callers of ILivesController (lives panel, windows, rewards, social,
// analytics, UserDataHolder): nothing in the tree implemented it.
using System;
using System.Globalization;
using Zenject;

namespace Lives
{
    /// <summary>
    /// Up to five lives; below five, one life comes back every 30 minutes, also while the game is not running. An
    /// unlimited period lets the player play without spending lives, and its timer counts down to its end.
    /// </summary>
    public class LivesController : ILivesController, IInitializable, ITickable
    {
        public const int MAX_LIVES = 5;
        public const int SECONDS_PER_LIFE = 1800;
        public const string TIME_FORMAT = "yyyy.MM.dd HH:mm:ss";

        private readonly PlayerPrefsDataHolder<LivesData> _dataHolder;

        private bool _wasUnlimited;
        private int _lastTimer = -1;

        public LivesController(PlayerPrefsDataHolder<LivesData> dataHolder)
        {
            _dataHolder = dataHolder;
        }

        public Action OnLivesCountChanged { get; set; }
        public Action<int> OnTimerTicked { get; set; }
        public Action<LivesTimerType> OnLivesTimerTypeChanged { get; set; }

        private LivesData Data
        {
            get { return _dataHolder.Data; }
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.DecreaseLivesOnGameStart>();
            _wasUnlimited = IsUnlimitedLives();
            RestoreLives();
        }

        public void Tick()
        {
            CheckTimerType();
            RestoreLives();
            int timer = GetTimer();
            if (timer != _lastTimer)
            {
                _lastTimer = timer;
                OnTimerTicked?.Invoke(timer);
            }
        }

        /// <summary>
        /// Never goes above five; at five the restore timer stops.
        /// </summary>
        public void IncreaseLives(int count)
        {
            Data.Lives = Math.Min(MAX_LIVES, Data.Lives + count);
            if (Data.Lives >= MAX_LIVES)
            {
                Data.NextLifeTime = string.Empty;
            }
            Save();
            OnLivesCountChanged?.Invoke();
        }

        /// <summary>
        /// Spends a life, unless lives are unlimited or none is left; leaving five starts the restore timer.
        /// </summary>
        public void DecreaseLives()
        {
            if (IsUnlimitedLives() || Data.Lives <= 0)
            {
                return;
            }
            if (Data.Lives >= MAX_LIVES)
            {
                Data.NextLifeTime = Format(DateTime.UtcNow.AddSeconds(SECONDS_PER_LIFE));
            }
            Data.Lives--;
            Save();
            OnLivesCountChanged?.Invoke();
        }

        /// <summary>
        /// Seconds until the unlimited period ends, else until the next life comes back (0 at five lives).
        /// </summary>
        public int GetTimer()
        {
            if (IsUnlimitedLives())
            {
                return SecondsUntil(Data.UnlimitedEndTime);
            }
            return Data.Lives >= MAX_LIVES ? 0 : SecondsUntil(Data.NextLifeTime);
        }

        public int GetLivesCount()
        {
            return Data.Lives;
        }

        public int GetSecondsUntilFullLives()
        {
            if (Data.Lives >= MAX_LIVES)
            {
                return 0;
            }
            return SecondsUntil(Data.NextLifeTime) + (MAX_LIVES - Data.Lives - 1) * SECONDS_PER_LIFE;
        }

        public bool IsUnlimitedLives()
        {
            return SecondsUntil(Data.UnlimitedEndTime) > 0;
        }

        /// <summary>
        /// Adds the seconds to a running period, else starts one now.
        /// </summary>
        public void AddUnlimitedLivesPeriod(int seconds)
        {
            DateTime now = DateTime.UtcNow;
            DateTime end = Parse(Data.UnlimitedEndTime) ?? now;
            Data.UnlimitedEndTime = Format((end > now ? end : now).AddSeconds(seconds));
            Save();
            CheckTimerType();
        }

        public void UpdateDataBeforePause()
        {
            Save();
        }

        public void UpdateDataAfterUnpause()
        {
            CheckTimerType();
            RestoreLives();
        }

        // Gives back every life whose time has come, one per SECONDS_PER_LIFE.
        private void RestoreLives()
        {
            DateTime? next = Parse(Data.NextLifeTime);
            if (Data.Lives >= MAX_LIVES || next == null || next.Value > DateTime.UtcNow)
            {
                return;
            }
            while (Data.Lives < MAX_LIVES && next.Value <= DateTime.UtcNow)
            {
                Data.Lives++;
                next = next.Value.AddSeconds(SECONDS_PER_LIFE);
            }
            Data.NextLifeTime = Data.Lives >= MAX_LIVES ? string.Empty : Format(next.Value);
            Save();
            OnLivesCountChanged?.Invoke();
        }

        private void CheckTimerType()
        {
            bool unlimited = IsUnlimitedLives();
            if (unlimited != _wasUnlimited)
            {
                _wasUnlimited = unlimited;
                OnLivesTimerTypeChanged?.Invoke(unlimited ? LivesTimerType.Unlimited : LivesTimerType.Limited);
            }
        }

        private void Save()
        {
            _dataHolder.WriteData();
        }

        private static int SecondsUntil(string time)
        {
            DateTime? moment = Parse(time);
            return moment == null ? 0 : Math.Max(0, (int) Math.Ceiling((moment.Value - DateTime.UtcNow).TotalSeconds));
        }

        private static string Format(DateTime time)
        {
            return time.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        private static DateTime? Parse(string time)
        {
            DateTime result;
            if (string.IsNullOrEmpty(time)
                || !DateTime.TryParseExact(time, TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out result))
            {
                return null;
            }
            return result;
        }
    }
}
