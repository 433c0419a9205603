/*
 * Declares the metaworld contract: tutorial flags, a read-only skip-ticket count that only
 * AddSkipLevelTicket and UseSkipLevelTicket change, lock and expiration timers that each have a
 * tick callback taking an int and an end callback, and free boosters attached to or removed from
 * levels.
 */
using System;

namespace Metaworld
{
	public interface IMetaworldController
	{
		bool MapTutorialCompleted               { get; set; }
		bool MetaworldTutorialWindowCompleted   { get; set; }
		bool MetaworldV2BoosterTutorialCompleted{ get; set; }
		int  SkipLevelTickets                   { get; }

		Action     OnLockTimerEnded        { get; set; }
		Action<int>     OnLockTimerTicked       { get; set; }
		Action     OnExpirationTimerEnded  { get; set; }
		Action<int>     OnExpirationTimerTicked { get; set; }

		void AddSkipLevelTicket ();
		void UseSkipLevelTicket ();

		int  GetLockTimerValue       ();
		int  GetExpirationTimerValue ();

		bool IsMetaworldLocked                 ();
		Scenes.SceneId GetCurrentMetaworldSceneId     ();
		MetaworldType GetCurrentMetaworldType        ();
		LevelType     GetLevelTypeForCurrentMetaworld( );

		bool IsBoosterAttachedToLevel	 ( int level );
		void AttachFreeBoosterToLevel	 ( int level );
		void AddFreeBooster				 ();
		void RemoveBoosterFromLevel		 ( int level );
		int	 GetFreeBoosters			 ();
	}

	/// <summary>
	/// None comes first, so an unset MetaworldEntryMode defaults to it.
	/// </summary>
	public enum MetaworldEntryMode
	{
		None,
		MoveToNextLevelAndStart,
		MoveToNextLevelButDontStart,
	}

	public enum MetaworldShopType
	{
		Product1,
		Product2,
		Product3,
		Product4
	}

	public enum MetaworldType
	{
		V1,
		V2,
	}
}
