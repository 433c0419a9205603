/*
 * Queues achievement updates and sends them to Google Play Games one at a time from a coroutine.
 * Incremental and progress requests enter through IncrementAchievement and ReportProgress. Both
 * drop a request when the player is not authenticated and merge it with a queued request of the
 * same type. StartSending is triggered after a Google Play Games login through the
 * GPGLoggedEventHandler registered in Initialize, and it starts the loop that drains the queue at
 * one request per second. A fixed switch turns achievement types into platform ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.GPG.Achievements.EventHandlers;
using UnityEngine;
using GooglePlayGames;
using Zenject;

namespace Mitaro.TreasureHunters.GPG.Achievements
{
    public class GPGAchievementsController : IAchievementsController, IInitializable
    {
        /// <summary>
        /// Handle of the running sending loop, kept so that StartSending can stop it before
        /// starting another.
        /// </summary>
        private Coroutine _sendingCoroutine;
        /// <summary>
        /// Holds at most one pending request per achievement type, because both entry points search
        /// it by Type before enqueuing.
        /// </summary>
        private Queue<BaseAchievementsParams> _sendingQueue = new Queue<BaseAchievementsParams>();

        public void Initialize()
        {
            EventSubscriptions.Add<GPGLoggedEventHandler>();
        }

        /// <summary>
        /// Adds to a pending increment instead of queueing a second one. For example, a queued
        /// entry with Count 3 followed by a call with Count 2 for the same type leaves one entry
        /// with Count 5, and a single increment of 5 is sent.
        /// </summary>
        public void IncrementAchievement(BaseAchievementsParams @params)
        {
            // A request made while signed out is discarded, not kept for later.
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                return;
            }

            GPGIncrementalAchievementsParams gpgParams = @params as GPGIncrementalAchievementsParams;
            BaseAchievementsParams foundData = _sendingQueue.FirstOrDefault(c => c.Type == gpgParams.Type);
            if (foundData != null)
            {
                (foundData as GPGIncrementalAchievementsParams).Count += gpgParams.Count;
            }
            else
            {
                // The caller's params object itself is queued, so later calls for the same type
                // add to its Count.
                _sendingQueue.Enqueue(gpgParams);
            }
        }

        /// <summary>
        /// Reports an achievement as fully complete. A request for a type that is already waiting
        /// in the queue is ignored, since one completion report is enough.
        /// </summary>
        public void ReportProgress(BaseAchievementsParams @params)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                return;
            }

            GPGProgressAchievementsParams gpgParams = @params as GPGProgressAchievementsParams;
            BaseAchievementsParams foundData = _sendingQueue.FirstOrDefault(c => c.Type == gpgParams.Type);
            if (foundData == null)
            {
                _sendingQueue.Enqueue(gpgParams);
            }
        }

        /// <summary>
        /// Replaces any earlier sending loop with a fresh one. The queue is kept, so pending
        /// requests survive the restart.
        /// </summary>
        public void StartSending()
        {
            _sendingCoroutine.StopExecuting();

            _sendingCoroutine = SendingCoroutine().Execute();
        }

        /// <summary>
        /// Runs until stopped, sending one request and then waiting a second. When the queue is
        /// empty it is polled every second.
        /// </summary>
        private IEnumerator SendingCoroutine()
        {
            while (true)
            {
                if (_sendingQueue.Count == 0)
                {
                    yield return new WaitForSeconds(1);
                    continue;
                }

                BaseAchievementsParams data = _sendingQueue.Dequeue();
                string id = GetIdForAchievement(data.Type);
                // A type without an id is dropped without the one-second wait, so the next queued
                // item is handled right away.
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                // An incremental request sends its accumulated Count. Every other params kind is
                // reported as 100 percent progress.
                if (data is GPGIncrementalAchievementsParams)
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(id, (data as GPGIncrementalAchievementsParams).Count, null);
                }
                else
                {
                    PlayGamesPlatform.Instance.ReportProgress(id, 100, null);
                }
                
                // The wait spaces out calls so that at most one request reaches the platform per
                // second.
                yield return new WaitForSeconds(1);
            }
        }
    
        /// <summary>
        /// Maps each achievement type to its platform id string. The returned value is passed
        /// unchanged to PlayGamesPlatform.
        /// </summary>
        private string GetIdForAchievement(GPGAchievementType type)
        {
            switch (type)
            {
                case GPGAchievementType.RedTiles500:
                    return "ACHIEVEMENT_ID_RED_TILES_500";

                case GPGAchievementType.BlueTiles1000:
                    return "ACHIEVEMENT_ID_BLUE_TILES_1000";

                case GPGAchievementType.GreenTiles2500:
                    return "ACHIEVEMENT_ID_GREEN_TILES_2500";

                case GPGAchievementType.WhiteTiles8000:
                    return "ACHIEVEMENT_ID_WHITE_TILES_8000";

                case GPGAchievementType.PurpleTiles6000:
                    return "ACHIEVEMENT_ID_PURPLE_TILES_6000";

                case GPGAchievementType.OrangeTiles4000:
                    return "ACHIEVEMENT_ID_ORANGE_TILES_4000";

                case GPGAchievementType.SuperLong777:
                    return "ACHIEVEMENT_ID_SUPER_LONG_777";

                case GPGAchievementType.Owls500:
                    return "ACHIEVEMENT_ID_OWLS_500";

                case GPGAchievementType.Cats200:
                    return "ACHIEVEMENT_ID_CATS_200";

                case GPGAchievementType.Complete1Season:
                    return "ACHIEVEMENT_ID_COMPLETE_1_SEASON";

                case GPGAchievementType.Complete3Seasons:
                    return "ACHIEVEMENT_ID_COMPLETE_3_SEASONS";

                case GPGAchievementType.Complete20Seasons:
                    return "ACHIEVEMENT_ID_COMPLETE_20_SEASONS";

                case GPGAchievementType.WinStreak5:
                    return "ACHIEVEMENT_ID_WIN_STREAK_5";

                case GPGAchievementType.WinStreak15:
                    return "ACHIEVEMENT_ID_WIN_STREAK_15";

                case GPGAchievementType.WinStreak25:
                    return "ACHIEVEMENT_ID_WIN_STREAK_25";

                case GPGAchievementType.Send10Invites:
                    return "ACHIEVEMENT_ID_SEND_10_INVITES";

                case GPGAchievementType.Send100InvitesOrWallPosts:
                    return "ACHIEVEMENT_ID_SEND_100_INVITES_OR_WALL_POSTS";

                case GPGAchievementType.Friends1:
                    return "ACHIEVEMENT_ID_FRIENDS_1";

                case GPGAchievementType.Friends10:
                    return "ACHIEVEMENT_ID_FRIENDS_10";

                case GPGAchievementType.Friends25:
                    return "ACHIEVEMENT_ID_FRIENDS_25";

                case GPGAchievementType.Get1Mail:
                    return "ACHIEVEMENT_ID_GET_1_MAIL";

                case GPGAchievementType.Get50Mails:
                    return "ACHIEVEMENT_ID_GET_50_MAILS";

                case GPGAchievementType.Get150Mails:
                    return "ACHIEVEMENT_ID_GET_150_MAILS";

                case GPGAchievementType.Spend1000Coins:
                    return "ACHIEVEMENT_ID_SPEND_1000_COINS";

                case GPGAchievementType.Spend5000Coins:
                    return "ACHIEVEMENT_ID_SPEND_5000_COINS";

                case GPGAchievementType.Spend25000Coins:
                    return "ACHIEVEMENT_ID_SPEND_25000_COINS";

                case GPGAchievementType.Collect2000Coins:
                    return "ACHIEVEMENT_ID_COLLECT_2000_COINS";

                case GPGAchievementType.Collect10000Coins:
                    return "ACHIEVEMENT_ID_COLLECT_10000_COINS";

                case GPGAchievementType.Collect25000Coins:
                    return "ACHIEVEMENT_ID_COLLECT_25000_COINS";

                case GPGAchievementType.AdVideo2:
                    return "ACHIEVEMENT_ID_AD_VIDEO_2";

                case GPGAchievementType.AdVideo100:
                    return "ACHIEVEMENT_ID_AD_VIDEO_100";

                case GPGAchievementType.DailyStreak7:
                    return "ACHIEVEMENT_ID_DAILY_STREAK_7";

                case GPGAchievementType.DailyStreak30:
                    return "ACHIEVEMENT_ID_DAILY_STREAK_30";

                // An unknown type is logged and gets an empty id, which makes SendingCoroutine
                // skip the request.
                default:
                    Log.Info(string.Concat("No implementation for ", type), LogContext.Default);
                    return string.Empty;
            }
        }
    }
}
