/*
 * Queues Google Play Games achievement updates and sends them one at a time from a coroutine.
 * IncrementAchievement and ReportProgress add entries only while the user is authenticated and
 * collapse entries for a type already waiting. StartSending, run on Play Games login, starts the
 * loop that drains the queue at about one entry per second. Each entry's type is mapped to an
 * achievement id before sending, and types without an id are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using UnityPlayGamesPlatform = GooglePlayGames.PlayGamesPlatform;

namespace GPG.Achievements
{
	public class GPGAchievementsController : IAchievementsController, IInitializable
	{
		/// <summary>
		/// Handle of the running send loop, kept so StartSending can stop it before starting a new
		/// one.
		/// </summary>
		private Coroutine _sendingCoroutine;
		/// <summary>
		/// Pending updates; while entries are added only through the two public methods, it holds
		/// at most one entry per achievement type.
		/// </summary>
		private Queue<BaseAchievementsParams> _sendingQueue = new Queue<BaseAchievementsParams>();

		public void Initialize()
		{
			EventSubscriptions.Add<EventHandlers.GPGLoggedEventHandler>();
		}
		
		/// <summary>
		/// Merges into a queued entry of the same type by adding counts, e.g. a queued count of 3
		/// plus a new 2 leaves one entry with 5, later sent as a single increment; calls made while
		/// unauthenticated are discarded, not kept for later.
		/// </summary>
		public void IncrementAchievement(BaseAchievementsParams @params)
		{
			if (!UnityPlayGamesPlatform.Instance.IsAuthenticated())
			{
				return;
			}
			
			GPGIncrementalAchievementsParams gpgParams = @params as GPGIncrementalAchievementsParams;

			BaseAchievementsParams existParams = _sendingQueue.FirstOrDefault(c => c.Type == gpgParams.Type);
			
			if (existParams != null)
			{
				(existParams as GPGIncrementalAchievementsParams).Count += gpgParams.Count;
			}
			else
			{
				_sendingQueue.Enqueue(gpgParams);
			}
		}
		
		/// <summary>
		/// Queues a completion report unless an entry of the same type is already waiting, in which
		/// case the new call is dropped; unauthenticated calls are discarded.
		/// </summary>
		public void ReportProgress(BaseAchievementsParams @params)
		{
			if (!UnityPlayGamesPlatform.Instance.IsAuthenticated())
			{
				return;
			}
			
			GPGProgressAchievementsParams gpgParams = @params as GPGProgressAchievementsParams;

			BaseAchievementsParams existParams = _sendingQueue.FirstOrDefault(c => c.Type == gpgParams.Type);

			if (existParams == null)
			{
				_sendingQueue.Enqueue(gpgParams);
			}
		}

		/// <summary>
		/// Stopping first keeps a single loop running even if login fires repeatedly; queued
		/// entries survive the restart.
		/// </summary>
		public void StartSending()
		{
			CoroutineExtensions.StopExecuting(_sendingCoroutine);
			_sendingCoroutine = CoroutineExtensions.Execute(SendingCoroutine());
		}

		/// <summary>
		/// Runs until stopped, waiting one second when idle and one second after each sent update;
		/// an entry whose type has no id is skipped without waiting.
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

				if (string.IsNullOrEmpty(id))
				{
					continue;
				}

				if (data is GPGIncrementalAchievementsParams)
				{
					// Sends the merged count in one call; no callback is passed, so the result is
					// not observed.
					UnityPlayGamesPlatform.Instance.IncrementAchievement(id,
						(data as GPGIncrementalAchievementsParams).Count, null);
				}
				else
				{
					// Any entry that is not incremental is sent as 100 percent progress, which
					// completes the achievement.
					UnityPlayGamesPlatform.Instance.ReportProgress(id, 100, null);
				}

				yield return new WaitForSeconds(1);
			}
		}

		/// <summary>
		/// Maps an achievement type to its Play Games id; an unmapped type is logged and yields an
		/// empty string, which SendingCoroutine skips.
		/// </summary>
		private string GetIdForAchievement(GPGAchievementType type)
		{
			switch (type)
			{
				case GPGAchievementType.RedTiles500:
					return "<achievement-id-red-tiles-500>";
				case GPGAchievementType.BlueTiles1000:
					return "<achievement-id-blue-tiles-1000>";
				case GPGAchievementType.GreenTiles2500:
					return "<achievement-id-green-tiles-2500>";
				case GPGAchievementType.WhiteTiles8000:
					return "<achievement-id-white-tiles-8000>";
				case GPGAchievementType.PurpleTiles6000:
					return "<achievement-id-purple-tiles-6000>";
				case GPGAchievementType.OrangeTiles4000:
					return "<achievement-id-orange-tiles-4000>";
				case GPGAchievementType.SuperLong777:
					return "<achievement-id-super-long-777>";
				case GPGAchievementType.Owls500:
					return "<achievement-id-owls-500>";
				case GPGAchievementType.Cats200:
					return "<achievement-id-cats-200>";
				case GPGAchievementType.Complete1Season:
					return "<achievement-id-complete-1-season>";
				case GPGAchievementType.Complete3Seasons:
					return "<achievement-id-complete-3-seasons>";
				case GPGAchievementType.Complete20Seasons:
					return "<achievement-id-complete-20-seasons>";
				case GPGAchievementType.WinStreak5:
					return "<achievement-id-win-streak-5>";
				case GPGAchievementType.WinStreak15:
					return "<achievement-id-win-streak-15>";
				case GPGAchievementType.WinStreak25:
					return "<achievement-id-win-streak-25>";
				case GPGAchievementType.Send10Invites:
					return "<achievement-id-send-10-invites>";
				case GPGAchievementType.Send100InvitesOrWallPosts:
					return "<achievement-id-send-100-invites-or-wall-posts>";
				case GPGAchievementType.Friends1:
					return "<achievement-id-friends-1>";
				case GPGAchievementType.Friends10:
					return "<achievement-id-friends-10>";
				case GPGAchievementType.Friends25:
					return "<achievement-id-friends-25>";
				case GPGAchievementType.Get1Mail:
					return "<achievement-id-get-1-mail>";
				case GPGAchievementType.Get50Mails:
					return "<achievement-id-get-50-mails>";
				case GPGAchievementType.Get150Mails:
					return "<achievement-id-get-150-mails>";
				case GPGAchievementType.Spend1000Coins:
					return "<achievement-id-spend-1000-coins>";
				case GPGAchievementType.Spend5000Coins:
					return "<achievement-id-spend-5000-coins>";
				case GPGAchievementType.Spend25000Coins:
					return "<achievement-id-spend-25000-coins>";
				case GPGAchievementType.Collect2000Coins:
					return "<achievement-id-collect-2000-coins>";
				case GPGAchievementType.Collect10000Coins:
					return "<achievement-id-collect-10000-coins>";
				case GPGAchievementType.Collect25000Coins:
					return "<achievement-id-collect-25000-coins>";
				case GPGAchievementType.AdVideo2:
					return "<achievement-id-watch-2-ad-videos>";
				case GPGAchievementType.AdVideo100:
					return "<achievement-id-watch-100-ad-videos>";
				case GPGAchievementType.DailyStreak7:
					return "<achievement-id-daily-streak-7>";
				case GPGAchievementType.DailyStreak30:
					return "<achievement-id-daily-streak-30>";
				
				default:
					Log.Info($"No implementation for {type}");
					return string.Empty;
			}
		}
	}
}
