/*
 * Metaworld state: tutorial flags, a read-only count of skip-level tickets, lock and expiration
 * timers, and lookups for the active metaworld's scene, type and level type. It also manages free
 * boosters, which are attached to or removed from levels by level number.
 */
using System;
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.Metaworld {
	public interface IMetaworldController {
		bool MapTutorialCompleted { get; set; }
		bool MetaworldTutorialWindowCompleted { get; set; }
		bool MetaworldV2BoosterTutorialCompleted { get; set; }
		int SkipLevelTickets { get; }

		/// <summary>
		/// These are plain Action properties, not events, so assigning one with = replaces any
		/// handler already set, while += keeps the existing ones.
		/// </summary>
		Action OnLockTimerEnded { get; set; }
		Action<int> OnLockTimerTicked { get; set; }
		Action OnExpirationTimerEnded { get; set; }
		Action<int> OnExpirationTimerTicked { get; set; }

		void AddSkipLevelTicket ();
		void UseSkipLevelTicket ();

		int GetLockTimerValue ();
		int GetExpirationTimerValue ();
		bool IsMetaworldLocked ();

		SceneId GetCurrentMetaworldSceneId ();
		MetaworldType GetCurrentMetaworldType ();
		LevelType GetLevelTypeForCurrentMetaworld ();

		bool IsBoosterAttachedToLevel (int level);
		void AttachFreeBoosterToLevel (int level);
		void AddFreeBooster ();
		void RemoveBoosterFromLevel (int level);
		int GetFreeBoosters ();
	}
}
