/*
 * Declares window management by WindowType: create a window inactive, open it with optional
 * parameters, close it with queue and destroy options, and query open state, scale and ratio. The
 * file also lists window types and top-person modes and types.
 */
using UnityEngine;

namespace Windows
{
	public interface IWindowsController
	{
		void          CreateInactiveWindow            ( WindowType windowType );

		void          OpenWindow                      (WindowType windowType, BaseWindowParams @params = null);

		/// <summary>
		/// By default, isOpenLastFromQueue is true and destroy is false.
		/// </summary>
		void          CloseWindow                     (WindowType windowType, bool isOpenLastFromQueue = true, 
		                                                  bool destroy = false);

		bool          IsAnyWindowOpened               ();

		void          CloseWindowsInstantly           ();

		void          DestroyAllWindows               ();

		void          OpenLastFromQueue               ();
		bool          IsWindowOpened                  (WindowType windowType);
		float         GetScaleForWindow               ();

		float         GetRatioPercent                 ();
	}

	public enum TopPersonMode
	{
		FromLevelStartAndWinWindows,
		FromChampionWindow
	}

	public enum TopPersonType
	{
		Player,
		Friend,
		Dummy
	}

    public enum WindowType
    {
        Settings,
        Language,
        Auth,
        Bank,
        LevelExit,
        LevelTask,
        LevelDefeat,
        Tutorial,
        NoInternet,
        ConfirmSocial,
        EndMoves,
        Paywall,
	    NewSeason,
	    RateApp,
	    /// <summary>
	    /// Fixed at 16, so 14 and 15 are unused and Exit follows at 17.
	    /// </summary>
	    Lives = 16,
	    Exit,
        /// <summary>
        /// 18 is skipped and BuyBonus is 19; DailyBonus is fixed at 21, which skips 20, and
        /// LevelStart follows at 22.
        /// </summary>
        BuyBonus = 19,
	    DailyBonus = 21,
	    LevelStart,
        /// <summary>
        /// 23 is skipped; Ad is 24, and the count continues up to Info at 30.
        /// </summary>
        Ad = 24,
        RegularOffers,
        LevelWin,
        Mail,
        Champion,
        VkGroup,
        Info,
        /// <summary>
        /// 31 is skipped and CrossPromo follows at 33; OfferWall is fixed at 35, which skips 34.
        /// </summary>
        LivesGift = 32,
        CrossPromo,
        OfferWall = 35,
        /// <summary>
        /// Fixed at 37, which skips 36. Every member after it is numbered implicitly, ending with
        /// DiggerExit at 61, so inserting a member below shifts all later values.
        /// </summary>
        ApplicationUpdate = 37,
        ClearField,
        InviteFriends,
        Request,
        VelvetSeason,
        VideoSkipped,
        GPG,
        ScratchLottery,
        SeasonsList,
        MetaworldTutorial,
        MetaworldWin,
        ValentinesDay,
        NewSeasonOffer,
        MetaworldShop,
        LevelStartMetaworldV2,
        LevelWinMetaworldV2,
        LevelDefeatMetaworldV2,
        MetaworldV2Locked,
        MetaworldV2Message,
        PurchaseFailed,
        PurchasesRestored,
        EasterSpecialOffer,
        IndependenceDayOffer,
        IndependenceDayOfferDiscount,
		DiggerExit
    }
}
