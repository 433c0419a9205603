/*
 * Turns game events into Google Play Games achievement updates. Goals that count steps are sent
 * through IAchievementsController.IncrementAchievement. Threshold goals compare a current value
 * (opened season, friend count, coin balance, win or launch streak) with fixed tiers and are sent
 * with ReportProgress. The lower tiers go first and are sent again on every check. The win streak
 * and the daily launch streak live in GPGAchievementsDataHolder.Data and are written back after
 * each change. Initialize registers a set of event handler types with EventSubscriptions, and
 * GPGInstaller binds the class as a single instance.
 */
using GPG.Achievements.EventHandlers;
using System;
using System.Collections.Generic;
using Zenject;

namespace GPG.Achievements
{
    public class GPGAchievementsHandler : IAchievementsHandler, IInitializable
    {
        private IAchievementsController _achievementsController;
        private GPGAchievementsDataHolder _dataHolder;
        private Social.ISocialController _socialController;
        private Currency.ICoinsController _coinsController;

        public GPGAchievementsHandler(IAchievementsController achievementsController, GPGAchievementsDataHolder dataHolder, Social.ISocialController socialController, Currency.ICoinsController coinsController)
        {
            _achievementsController = achievementsController;
            _dataHolder = dataHolder;
            _socialController = socialController;
            _coinsController = coinsController;
        }

        /// <summary>
        /// Zenject calls this through IInitializable. It only registers the handler types below
        /// with EventSubscriptions and sends nothing itself.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<InviteFinishedEventHandler>();
            EventSubscriptions.Add<AppRequestFinishedEventHandler>();
            EventSubscriptions.Add<PostWallFinishedEventHandler>();
            EventSubscriptions.Add<GetAppFriendsFinishedEventHandler>();
            EventSubscriptions.Add<MessageAcceptedEventHandler>();
            EventSubscriptions.Add<UserSpentCoinsEventHandler>();
            EventSubscriptions.Add<CoinsChangedEventHandler>();
            EventSubscriptions.Add<AdShowEndedEventHandler>();
            EventSubscriptions.Add<SceneInitializedEventHandler>();
        }

        /// <summary>
        /// Routes a destroyed item by its type. Tiles and non-simple owls go through the tile
        /// rules, simple owls add one to Owls500 and cats add one to Cats200. Any other item type
        /// is ignored.
        /// </summary>
        public void ItemDestroyed(Game.BaseItem item)
        {
            switch (item.ItemType)
            {
                case Game.ItemType.Tile:
                    ReportAchievementsForTiles(item);
                    break;
                case Game.ItemType.Owl:
                    // A super owl is counted like a tile: a SuperLong owl adds to SuperLong777,
                    // and any other super owl adds to the goal for its color.
                    if (item.GetSuperableProperty().SuperType == Game.SuperType.Simple)
                    {
                        _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Owls500, 1));
                    }
                    else
                    {
                        ReportAchievementsForTiles(item);
                    }
                    break;
                case Game.ItemType.Cat:
                    _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Cats200, 1));
                    break;
            }
        }

        /// <summary>
        /// The checks are more than 0, 2 and 19, which means at least 1, 3 and 20 opened seasons.
        /// For example, OpenedSeason 5 reports Complete1Season and Complete3Seasons but not
        /// Complete20Seasons.
        /// </summary>
        public void CheckSeasons()
        {
            int openedSeason = UserDataHolder.GetOpenedLevel().OpenedSeason;
            if (openedSeason > 0)
            {
                _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Complete1Season));

                if (openedSeason > 2)
                {
                    _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Complete3Seasons));

                    if (openedSeason > 19)
                    {
                        _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Complete20Seasons));
                    }
                }
            }
        }

        /// <summary>
        /// Each level launch takes one off the stored value and each win adds two. A launch
        /// followed by a win therefore nets +1, and a launch with no win nets -1. Once the value is
        /// below zero, launches stop lowering it, so launches alone never push it under -1.
        /// </summary>
        public void UserLaunchedLevel()
        {
            if (_dataHolder.Data.Winstreak < 0)
                return;

            _dataHolder.Data.Winstreak--;
            _dataHolder.WriteData();
        }

        /// <summary>
        /// The value is written before the tiers are checked. Starting at 0, three launch-and-win
        /// pairs give -1, 1, 0, 2, 1, 3. The tiers at 5, 15 and 25 are checked again after every
        /// win.
        /// </summary>
        public void UserWonLevel()
        {
            _dataHolder.Data.Winstreak += 2;
            _dataHolder.WriteData();

            if (_dataHolder.Data.Winstreak >= 5)
            {
                _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.WinStreak5));
                if (_dataHolder.Data.Winstreak >= 15)
                {
                    _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.WinStreak15));
                    if (_dataHolder.Data.Winstreak >= 25)
                    {
                        _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.WinStreak25));
                    }
                }
            }
        }

        /// <summary>
        /// Invites add their count to both Send10Invites and the shared Send100InvitesOrWallPosts
        /// goal. App requests and wall posts add only to the shared goal.
        /// </summary>
        public void UserSentInvite(int count)
        {
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Send10Invites, count));
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Send100InvitesOrWallPosts, count));
        }

        public void UserSentAppRequest(int count)
        {
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Send100InvitesOrWallPosts, count));
        }

        public void UserSentPostWall()
        {
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Send100InvitesOrWallPosts, 1));
        }

        /// <summary>
        /// The friend list comes from the social controller. The checks are more than 0, 9 and 24,
        /// which means at least 1, 10 and 25 app friends, each tier reported only when the one
        /// below it is met.
        /// </summary>
        public void CheckFriends()
        {
            List<Social.SocialProfile> friends = _socialController.GetAppFriends();

            if (friends.Count > 0)
            {
                _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Friends1));

                if (friends.Count > 9)
                {
                    _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Friends10));

                    if (friends.Count > 24)
                    {
                        _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Friends25));
                    }
                }
            }
        }

        /// <summary>
        /// Each mail reports Get1Mail directly and adds one step to both Get50Mails and
        /// Get150Mails.
        /// </summary>
        public void MailReceived()
        {
            _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Get1Mail));
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Get50Mails, 1));
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Get150Mails, 1));
        }

        /// <summary>
        /// Spending is counted in steps of ten coins using integer division, and the same step
        /// count goes to all three goals. Spending 25 coins adds 2 steps, and spending under 10
        /// coins adds 0; the remainder is not carried over to the next call.
        /// </summary>
        public void UserSpentCoins(int count)
        {
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Spend1000Coins, count / 10));
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Spend5000Coins, count / 10));
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.Spend25000Coins, count / 10));
        }

        /// <summary>
        /// This uses the current coin balance, not a running total. At least 2000, 10000 and 25000
        /// coins report the matching tiers, lower tiers first.
        /// </summary>
        public void CheckCoins()
        {
            int count = _coinsController.GetCoinsCount();

            if (count >= 2000)
            {
                _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Collect2000Coins));

                if (count >= 10000)
                {
                    _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Collect10000Coins));
                    if (count >= 25000)
                    {
                        _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.Collect25000Coins));
                    }
                }
            }
        }

        public void VideoWatched()
        {
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.AdVideo2, 1));
            _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.AdVideo100, 1));
        }

        /// <summary>
        /// Counts consecutive calendar days with a launch, using local time from DateTime.Now. A
        /// second launch on the same day returns before anything is written. A launch exactly one
        /// day after LastLaunchDate extends the streak, and any other gap restarts it at 1.
        /// </summary>
        public void UserLaunchedApp()
        {
            int lastLaunchDayOfYear = _dataHolder.Data.LastLaunchDate.DayOfYear;

            if (DateTime.Now.Year == _dataHolder.Data.LastLaunchDate.Year)
            {
                if (DateTime.Now.DayOfYear == lastLaunchDayOfYear)
                {
                    return;
                }
            }
            else
            {
                // When the year differs, the old day is treated as day 0, so only the first day of
                // the new year counts as the next day: diff = 1 - 0 = 1.
                lastLaunchDayOfYear = 0;
            }

            int diff = DateTime.Now.DayOfYear - lastLaunchDayOfYear;
            // For example, a last launch on day 40 and a launch now on day 41 give diff 1, and the
            // streak grows. A launch now on day 43 gives diff 3, and the streak resets to 1.
            if (diff == 1)
            {
                _dataHolder.Data.LastLaunchDate = DateTime.Now;
                _dataHolder.Data.LaunchStreak++;

                // Reaching 7 reports DailyStreak7, and reaching 30 also reports DailyStreak30.
                // Both are reported again on every later consecutive day.
                if (_dataHolder.Data.LaunchStreak >= 7)
                {
                    _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.DailyStreak7));

                    if (_dataHolder.Data.LaunchStreak >= 30)
                    {
                        _achievementsController.ReportProgress(new GPGProgressAchievementsParams(GPGAchievementType.DailyStreak30));
                    }
                }
            }
            else
            {
                _dataHolder.Data.LastLaunchDate = DateTime.Now;
                _dataHolder.Data.LaunchStreak = 1;
            }

            // Both branches set LastLaunchDate, so this single write saves either outcome.
            _dataHolder.WriteData();
        }

        /// <summary>
        /// SuperLong items count toward SuperLong777 whatever their color. Otherwise one color goal
        /// gains one step, and a color not listed below adds nothing.
        /// </summary>
        private void ReportAchievementsForTiles(Game.BaseItem item)
        {
            if (item.GetSuperableProperty().SuperType == Game.SuperType.SuperLong)
            {
                _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.SuperLong777, 1));
            }
            else
            {
                switch (item.GetColorableProperty().Color)
                {
                    case ItemColor.Blue:
                        _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.BlueTiles1000, 1));
                        break;
                    case ItemColor.Green:
                        _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.GreenTiles2500, 1));
                        break;
                    case ItemColor.Orange:
                        _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.OrangeTiles4000, 1));
                        break;
                    case ItemColor.Purple:
                        _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.PurpleTiles6000, 1));
                        break;
                    case ItemColor.Red:
                        _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.RedTiles500, 1));
                        break;
                    case ItemColor.White:
                        _achievementsController.IncrementAchievement(new GPGIncrementalAchievementsParams(GPGAchievementType.WhiteTiles8000, 1));
                        break;
                }
            }
        }
    }
}
