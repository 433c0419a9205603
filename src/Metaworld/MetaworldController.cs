// The game's own metaworld controller (no file of the project held it), written from its callers: IMetaworldController,
// MetaworldInstaller, MetaworldData, the metaworld signals and event handlers, the METAWORLD_* constants and the dev panel.
using System;
using Metaworld.EventHandlers;
using Metaworld.Events;
using Metaworld.Signals;
using Scenes;
using Zenject;

namespace Metaworld
{
    /// <summary>
    /// Keeps the saved metaworld state. The metaworld runs in periods of METAWORLD_EXPIRATION_HOURS:
    /// when a period expires, the progress of the current metaworld is reset, the actual metaworld
    /// type is taken and the next period starts. A metaworld completed during the running period
    /// stays locked until that period expires, so the lock timer counts with the expiration timer.
    /// </summary>
    public class MetaworldController : IMetaworldController, IInitializable, IDisposable
    {
        private readonly PlayerPrefsDataHolder<MetaworldData> _dataHolder;
        private readonly Timer _expirationTimer;
        private readonly SkipLevelTicketsAdded.Trigger _skipLevelTicketsAdded;
        private readonly FreeBoosterAddedSignal.Trigger _freeBoosterAdded;
        private readonly MetaworldCompletedSignal _metaworldCompletedSignal;
        private readonly RecalculateTimerSignal _recalculateTimerSignal;

        public MetaworldController(PlayerPrefsDataHolder<MetaworldData> dataHolder, Timer expirationTimer,
            SkipLevelTicketsAdded.Trigger skipLevelTicketsAdded, FreeBoosterAddedSignal.Trigger freeBoosterAdded,
            MetaworldCompletedSignal metaworldCompletedSignal, RecalculateTimerSignal recalculateTimerSignal)
        {
            _dataHolder = dataHolder;
            _expirationTimer = expirationTimer;
            _skipLevelTicketsAdded = skipLevelTicketsAdded;
            _freeBoosterAdded = freeBoosterAdded;
            _metaworldCompletedSignal = metaworldCompletedSignal;
            _recalculateTimerSignal = recalculateTimerSignal;
        }

        /// <summary>
        /// Each setter here writes the data at once, so a change survives a restart.
        /// </summary>
        public bool MapTutorialCompleted
        {
            get { return Data.MapTutorialCompleted; }
            set
            {
                Data.MapTutorialCompleted = value;
                _dataHolder.WriteData();
            }
        }

        public bool MetaworldTutorialWindowCompleted
        {
            get { return Data.MetaworldTutorialWindowCompleted; }
            set
            {
                Data.MetaworldTutorialWindowCompleted = value;
                _dataHolder.WriteData();
            }
        }

        public bool MetaworldV2BoosterTutorialCompleted
        {
            get { return Data.MetaworldV2BoosterTutorialCompleted; }
            set
            {
                Data.MetaworldV2BoosterTutorialCompleted = value;
                _dataHolder.WriteData();
            }
        }

        public int SkipLevelTickets
        {
            get { return Data.SkipLevelTickets; }
        }

        /// <summary>
        /// Callers set these callbacks; each may be null and is checked before it is called.
        /// </summary>
        public Action OnLockTimerEnded { get; set; }
        public Action<int> OnLockTimerTicked { get; set; }
        public Action OnExpirationTimerEnded { get; set; }
        public Action<int> OnExpirationTimerTicked { get; set; }

        private MetaworldData Data
        {
            get { return _dataHolder.Data; }
        }

        public void Initialize()
        {
            EventSubscriptions.Add<AddPurchasedBooster>();
            EventSubscriptions.Add<SkipLevel>();
            EventSubscriptions.Add<GenerateMetaworldExpiredSignal>();
            EventSubscriptions.Add<RemoveBoosterIfStartedMetaworldV2Level>();
            EventSubscriptions.Add<WriteMapTutorialCompleted>();
            _metaworldCompletedSignal.Event += OnMetaworldCompleted;
            _recalculateTimerSignal.Event += RecalculateTimers;

            // A saved period resumes with the time it has left. A new period starts only when none
            // was ever started.
            if (Data.IsExpirationTimerStarted)
            {
                RecalculateTimers();
            }
            else
            {
                StartPeriod();
            }
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<AddPurchasedBooster>();
            EventSubscriptions.Remove<SkipLevel>();
            EventSubscriptions.Remove<GenerateMetaworldExpiredSignal>();
            EventSubscriptions.Remove<RemoveBoosterIfStartedMetaworldV2Level>();
            EventSubscriptions.Remove<WriteMapTutorialCompleted>();
            _metaworldCompletedSignal.Event -= OnMetaworldCompleted;
            _recalculateTimerSignal.Event -= RecalculateTimers;
            // The timer is stopped so that no tick or expiry runs after the handlers are gone.
            _expirationTimer.StopTimer();
        }

        public void AddSkipLevelTicket()
        {
            Data.SkipLevelTickets++;
            _dataHolder.WriteData();
            _skipLevelTicketsAdded.Fire();
        }

        /// <summary>
        /// The count never goes below zero. With no tickets the call does nothing and writes
        /// nothing.
        /// </summary>
        public void UseSkipLevelTicket()
        {
            if (Data.SkipLevelTickets == 0)
                return;

            Data.SkipLevelTickets--;
            _dataHolder.WriteData();
        }

        public int GetLockTimerValue()
        {
            // The lock ends when the period ends, so while locked both timers show the same
            // seconds. When not locked this returns 0.
            return IsMetaworldLocked() ? _expirationTimer.TimerValue : 0;
        }

        public int GetExpirationTimerValue()
        {
            return _expirationTimer.TimerValue;
        }

        /// <summary>
        /// Locked only when the metaworld was completed in this period and the period's end has not
        /// yet been reached.
        /// </summary>
        public bool IsMetaworldLocked()
        {
            return IsCompletedInCurrentPeriod() && DateTime.UtcNow < Data.MetaworldExpirationTime;
        }

        public SceneId GetCurrentMetaworldSceneId()
        {
            return Data.CurrentMetaworldType == MetaworldType.V2 ? SceneId.MetaworldV2 : SceneId.Metaworld;
        }

        public MetaworldType GetCurrentMetaworldType()
        {
            return Data.CurrentMetaworldType;
        }

        public LevelType GetLevelTypeForCurrentMetaworld()
        {
            return Data.CurrentMetaworldType == MetaworldType.V2 ? LevelType.MetaworldV2 : LevelType.Metaworld;
        }

        public bool IsBoosterAttachedToLevel(int level)
        {
            return Data.LevelsWithBooster.Contains(level);
        }

        /// <summary>
        /// Takes one free booster; nothing happens without one or when the level has one already.
        /// </summary>
        public void AttachFreeBoosterToLevel(int level)
        {
            if (Data.FreeBoosters == 0 || IsBoosterAttachedToLevel(level))
                return;

            Data.FreeBoosters--;
            Data.LevelsWithBooster.Add(level);
            _dataHolder.WriteData();
        }

        public void AddFreeBooster()
        {
            Data.FreeBoosters++;
            _dataHolder.WriteData();
            _freeBoosterAdded.Fire();
        }

        public void RemoveBoosterFromLevel(int level)
        {
            Data.LevelsWithBooster.Remove(level);
            _dataHolder.WriteData();
        }

        public int GetFreeBoosters()
        {
            return Data.FreeBoosters;
        }

        private bool IsCompletedInCurrentPeriod()
        {
            // A period starts METAWORLD_EXPIRATION_HOURS before its end time. For a 24-hour period
            // ending at 12:00, a completion at 13:00 the day before counts; one at 11:00 does not.
            return Data.IsExpirationTimerStarted &&
                   Data.MetaworldCompleteTime > Data.MetaworldExpirationTime.AddHours(-Constants.METAWORLD_EXPIRATION_HOURS);
        }

        private void StartPeriod()
        {
            // Each period is counted from now, not from the last end, so time spent with the game
            // closed is not carried over.
            Data.MetaworldExpirationTime = DateTime.UtcNow.AddHours(Constants.METAWORLD_EXPIRATION_HOURS);
            Data.IsExpirationTimerStarted = true;
            // The type is read fresh for each period, so a change of METAWORLD_ACTUAL_TYPE shows
            // from the next period on.
            Data.CurrentMetaworldType = Constants.METAWORLD_ACTUAL_TYPE;
            _dataHolder.WriteData();
            RecalculateTimers();
        }

        /// <summary>
        /// A period that ended while the game was closed ends one second after the start, when the
        /// user data whose metaworld progress it resets has been loaded.
        /// </summary>
        private void RecalculateTimers()
        {
            var timeLeft = Data.MetaworldExpirationTime - DateTime.UtcNow;
            // An end 90 s ahead sets 90 s. An end 3 h in the past sets 1 s.
            _expirationTimer.SetUp(timeLeft.TotalSeconds < 1 ? TimeSpan.FromSeconds(1) : timeLeft);
            _expirationTimer.StartTimer(OnPeriodExpired, OnExpirationTimerTick);
        }

        private void OnExpirationTimerTick(int seconds)
        {
            if (OnExpirationTimerTicked != null)
                OnExpirationTimerTicked(seconds);

            // Lock ticks are sent only while the metaworld was completed in the running period.
            if (OnLockTimerTicked != null && IsCompletedInCurrentPeriod())
                OnLockTimerTicked(seconds);
        }

        private void OnPeriodExpired()
        {
            // The lock is read before StartPeriod moves the end time. After the move, the old
            // completion falls outside the new period.
            var wasLocked = IsCompletedInCurrentPeriod();
            // The progress of the metaworld that expired is reset before the type may change.
            UserDataHolder.ResetMetaworldProgress();
            StartPeriod();

            if (wasLocked && OnLockTimerEnded != null)
                OnLockTimerEnded();

            if (OnExpirationTimerEnded != null)
                OnExpirationTimerEnded();

            EventPublisher.Publish(new MetaworldExpired());
        }

        private void OnMetaworldCompleted()
        {
            // This time is what IsCompletedInCurrentPeriod compares, so it is what locks the
            // metaworld.
            Data.MetaworldCompleteTime = DateTime.UtcNow;
            _dataHolder.WriteData();
        }
    }
}
