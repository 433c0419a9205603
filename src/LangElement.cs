/// <summary>
/// Maps localized text keys to explicit integer values, grouped by region into separate numeric
/// bands. Negative bands hold season names, tutorials, seasonal offers and several windows. Values
/// from 0 upward hold language, settings, core windows, main-menu words, notifications, bonus
/// dialogs and digger tutorial text. Members are declared in ascending value order and no two share
/// a value; C# would accept a duplicate without error, after which ToString could return either
/// name. Because every value is explicit, moving a line changes nothing, but renumbering a member
/// changes the integer its name stands for.
/// </summary>
public enum LangElement
{
    /// <summary>
    /// The independence-day discount texts hold -2000 to -1998, the lowest values in the enum.
    /// </summary>
    IndependenceDayOfferDiscountWindowHeader = -2000,
    IndependenceDayOfferDiscountWindowExcellentMessage = -1999,
    IndependenceDayOfferDiscountWindowReplay = -1998,
    /// <summary>
    /// DiggerExitWindowMessage stands alone at -1990; -1997 through -1991 have no member.
    /// </summary>
    DiggerExitWindowMessage = -1990,

    /// <summary>
    /// Season names run without gaps from -1000, so SeasonName n is -1000 + n: SeasonName12 is -988
    /// and SeasonName54 is -946. An int built as -1000 + index names a season only for index 0 to
    /// 54. Index 55 gives -945, which no member holds, yet casting it to LangElement still succeeds
    /// in C# and yields an unnamed value.
    /// </summary>
    SeasonName0 = -1000,
    SeasonName1 = -999,
    SeasonName2 = -998,
    SeasonName3 = -997,
    SeasonName4 = -996,
    SeasonName5 = -995,
    SeasonName6 = -994,
    SeasonName7 = -993,
    SeasonName8 = -992,
    SeasonName9 = -991,
    SeasonName10 = -990,
    SeasonName11 = -989,
    SeasonName12 = -988,
    SeasonName13 = -987,
    SeasonName14 = -986,
    SeasonName15 = -985,
    SeasonName16 = -984,
    SeasonName17 = -983,
    SeasonName18 = -982,
    SeasonName19 = -981,
    SeasonName20 = -980,
    SeasonName21 = -979,
    SeasonName22 = -978,
    SeasonName23 = -977,
    SeasonName24 = -976,
    SeasonName25 = -975,
    SeasonName26 = -974,
    SeasonName27 = -973,
    SeasonName28 = -972,
    SeasonName29 = -971,
    SeasonName30 = -970,
    SeasonName31 = -969,
    SeasonName32 = -968,
    SeasonName33 = -967,
    SeasonName34 = -966,
    SeasonName35 = -965,
    SeasonName36 = -964,
    SeasonName37 = -963,
    SeasonName38 = -962,
    SeasonName39 = -961,
    SeasonName40 = -960,
    SeasonName41 = -959,
    SeasonName42 = -958,
    SeasonName43 = -957,
    SeasonName44 = -956,
    SeasonName45 = -955,
    SeasonName46 = -954,
    SeasonName47 = -953,
    SeasonName48 = -952,
    SeasonName49 = -951,
    SeasonName50 = -950,
    SeasonName51 = -949,
    SeasonName52 = -948,
    SeasonName53 = -947,
    SeasonName54 = -946,


    #region TUTORIAL

    /// <summary>
    /// Tutorial texts fill -500 through -470 with no gaps, 31 members. Values follow declaration
    /// order, not the level number in the name: Tutorial141LevelBomb is -484 and
    /// Tutorial4LevelChest is -483. A level number therefore cannot be turned into a value
    /// arithmetically.
    /// </summary>
    Tutorial1LevelMatchThree = -500,
    Tutorial2LevelCombosText1 = -499,
    Tutorial2LevelCombosText2 = -498,
    Tutorial3LevelBonusesText1 = -497,
    Tutorial3LevelBonusesText2 = -496,
    Tutorial3LevelBonusesText3 = -495,
    Tutorial3LevelBonusesText4 = -494,
    Tutorial3LevelBonusesText5 = -493,
    Tutorial3LevelBonusesText6 = -492,
    Tutorial6LevelColoredTiles = -491,
    Tutorial10LevelBackItem = -490,
    Tutorial15LevelOwl = -489,
    Tutorial31LevelDownItem = -488,
    Tutorial61LevelBug = -487,
    Tutorial2SeasonPaywallLevelTotem = -486,
    Tutorial101LevelRune = -485,
    Tutorial141LevelBomb = -484,
    Tutorial4LevelChest = -483,
    Tutorial7LevelTwoSpecialGems = -482,
    Tutorial201LevelSpirit = -481,
    Tutorial241LevelMedallion = -480,
    Tutorial281LevelSandText1 = -479,
    Tutorial281LevelSandText2 = -478,
    Tutorial321LevelClover = -477,
    Tutorial401LevelParrotText1 = -476,
    Tutorial401LevelParrotText2 = -475,
    Tutorial481LevelTotemText = -474,
    Tutorial541LevelSphereText1 = -473,
    Tutorial541LevelSphereText2 = -472,
    Tutorial641LevelDragonText1 = -471,
    Tutorial641LevelDragonText2 = -470,

    #endregion

    #region INDEPENDENCE DAY SPECIAL OFFER

    /// <summary>
    /// Independence-day offer window texts take -400 to -396, a separate band from the discount
    /// texts at -2000.
    /// </summary>
    IndependenceDayOfferWindowHeader = -400,
    IndependenceDayOfferSpecialOfferMessage = -399,
    IndependenceDayOfferPlayMessage = -398,
    IndependenceDayOfferMakeBetter = -397,
    IndependenceDayOfferPlayButton = -396,

    #endregion

    #region EASTER SPECIAL OFFER

    /// <summary>
    /// Easter offer texts use only -385 and -384.
    /// </summary>
    EasterSpecialOfferWindowHeader = -385,
    EasterSpecialOfferWindowEndsIn = -384,

    #endregion

    #region PURCHASES RESTORED

    PurchasesRestoredWindowMessage = -375,

    #endregion

    #region PURCHASE FAILED

    /// <summary>
    /// A second region with the same heading later holds PurchaseFailedMessage at 179; the two sets
    /// of values are unrelated.
    /// </summary>
    PurchaseFailedWindowMessageDearPlayer = -370,
    PurchaseFailedWindowMessageRestore = -369,
    PurchaseFailedWindowHeader = -368,

    #endregion

    #region META WORLD V2 LANG_ELEMENTS

    /// <summary>
    /// Metaworld V2 values are spaced out: -360, -355 and -350, then -340 to -338. The numbers
    /// between them have no member.
    /// </summary>
    MetaworldV2MessageNotEnoughCrystals = -360,
    MetaworldV2LockedMessage = -355,
    LevelWinMetaworldV2Reward = -350,
    LevelStartMetaworldV2ChooseBooster = -340,
    LevelStartMetaworldV2UseBoosterFree = -339,
    LevelStartMetaworldV2BoosterTutorial = -338,

    #endregion

    #region META WORLD SHOP

    MetaworldShopWindowTitle = -330,

    #endregion

    #region NEW SEASON OFFER

    /// <summary>
    /// New season offer texts fill -320 through -316.
    /// </summary>
    NewSeasonOfferWindowTitle = -320,
    NewSeasonOfferWindowStartNewSeason = -319,
    NewSeasonOfferWindowWithLowPrice = -318,
    NewSeasonOfferWindowAttention = -317,
    NewSeasonOfferWindowEndsIn = -316,

    #endregion

    #region VALENTINES DAY OFFER

    ValentinesDayWindowTitle = -300,
    ValentinesDayWindowMessage = -299,
    ValentinesDayWindowTimerTitle = -298,

    #endregion

    #region META WORLD WIN

    /// <summary>
    /// Metaworld win texts fill -280 through -273, eight members; the crystals message at -273 is
    /// last.
    /// </summary>
    MetaworldWinWindowTitle = -280,
    MetaworldWinWindowYouWinMessage = -279,
    MetaworldWinWindowRewardMessage = -278,
    MetaworldWinWindowCoinsMessage = -277,
    MetaworldWinWindowUnlimitedLivesMessage = -276,
    MetaworldWinWindowGetRewardButtonMessage = -275,
    MetaworldWinWindowComeBackMessage = -274,
    MetaworldWinWindowCrystalsMessage = -273,

    #endregion

    #region META WORLD TUTORIAL

    /// <summary>
    /// Metaworld tutorial texts fill -260 through -253, eight members.
    /// </summary>
    MetaworldTutorialWindowTitle = -260,
    MetaworldTutorialWindowWelcomeMessage = -259,
    MetaworldTutorialWindowInTheEndMessage = -258,
    MetaworldTutorialWindowStarsMessage = -257,
    MetaworldTutorialWindowNoLivesMessage = -256,
    MetaworldTutorialWindowNoBonusesMessage = -255,
    MetaworldTutorialWindowUnlimitedLives = -254,
    MetaworldTutorialWindowGift = -253,

    #endregion

    #region SEASONS LIST

    SeasonsListWindowHeader = -230,
    SeasonsListWindowLevels = -229,


    #endregion

    #region SCRATCH LOTTERY

    /// <summary>
    /// Scratch lottery texts fill -200 through -192 without gaps.
    /// </summary>
    ScratchLotteryWindowHeader = -200,
    ScratchLotteryWindowPressTheButton = -199,
    ScratchLotteryWindowFree = -198,
    ScratchLotteryWindowChooseThreeCells = -197,
    ScratchLotteryWindowTryToWinMore = -196,
    ScratchLotteryWindowWowThatTheWin = -195,
    ScratchLotteryWindowWaiting = -194,
    ScratchLotteryWindowIGotAnAward = -193,
    ScratchLotteryWindowIGotTheAwards = -192,

    #endregion

    #region GOOGLE PLAY GAME SERVICES

    GPGWindowHeader = -165,
    GPGWindowMessageActive = -164,
    GPGWindowMessageInactive = -163,
    GPGWindowAchievementsButton = -162,
    GPGWindowLoginButton = -161,

    #endregion

    #region ACE IN THE HOLE OFFER

    /// <summary>
    /// The offer bands from -150 to -129 each start on a round number: ace in the hole at -150,
    /// velvet season at -140 and video skipped at -130.
    /// </summary>
    AceInTheHoleOfferWindowHeader = -150,
    AceInTheHoleOfferWindowMessage = -149,
    AceInTheHoleOfferWindowTimer = -148,

    #endregion

    #region VELVET SEASON OFFER

    VelvetSeasonOfferWindowHeader = -140,
    VelvetSeasonOfferWindowMessage = -139,
    VelvetSeasonOfferWindowDiscount = -138,
    VelvetSeasonOfferWindowTimer = -137,

    #endregion

    #region VIDEO SKIPPED

    VideoSkippedWindowHeader = -130,
    VideoSkippedWindowMessage = -129,

    #endregion

    #region REQUEST WINDOW

    RequestWindowTitle = -120,
    RequestWindowLivesMailMessage = -119,
    RequestWindowButton = -118,
    RequestWindowLivesMessage = -117,
    RequestWindowMovesMessage = -116,
    RequestWindowMovesRequestMessage = -115,

    #endregion
    #region LIVES GIFT

    /// <summary>
    /// Lives gift at -100 to -98 and invite friends at -80 to -76 each begin on a multiple of ten.
    /// </summary>
    LivesGiftWindowTitle = -100,
    LivesGiftWindowMessage = -99,
    LivesGiftWindowButton = -98,

    #endregion

    #region INVITE FRIENDS

    InviteFriendsWindowTitle = -80,
    InviteFriendsWindowMessage = -79,
    InviteFriendsWindowFindPlaceholder = -78,
    InviteFriendsWindowInviteButton = -77,
    InviteFriendsWindowSelectAllButton = -76,

    #endregion

    #region CLEAR FIELD

    /// <summary>
    /// Clear field texts fill -60 through -50, with ClearFieldWindowDragonMessage last at -50.
    /// </summary>
    ClearFieldWindowTitle = -60,
    ClearFieldWindowBombMessage = -59,
    ClearFieldWindowCatsMessage = -58,
    ClearFieldWindowOwlsMessage = -57,
    ClearFieldWindowSandsMessage = -56,
    ClearFieldWindowBombsButton = -55,
    ClearFieldWindowFor = -54,
    ClearFieldWindowClearButton = -53,
    ClearFieldWindowRetryButton = -52,
    ClearFieldWindowFindButton = -51,
    ClearFieldWindowDragonMessage = -50,

    #endregion

    #region UPDATE

    /// <summary>
    /// Update window texts at -15 to -12 form the last negative band before zero.
    /// </summary>
    UpdateWindowTitle = -15,
    UpdateWindowCurrentVersion = -14,
    UpdateWindowUpdateTo = -13,
    UpdateWindowUpdateTitle = -12,

    #endregion

    #region Lang

    /// <summary>
    /// LangWindowTitle is 0, so default(LangElement), a LangElement field never assigned and a cast
    /// from 0 all read as LangWindowTitle.
    /// </summary>
    LangWindowTitle = 0,
    LangWindowLangRu = 1,
    LangWindowLangEn = 2,

    #endregion

    #region Setings

    /// <summary>
    /// Settings texts run 11 through 21 without gaps; 3 to 10 have no member.
    /// </summary>
    SettingsWindowTitle = 11,
    SettingsWindowSoundsButton = 12,
    SettingsWindowMusicButton = 13,
    SettingsWindowLangButton = 14,
    SettingsWindowSocialTitle = 15,
    SettingsWindowMessageAndroid = 16,
    SettingsWindowMessageiOS = 17,
    SettingsWindowSendButton = 18,
    SettingsWindowLogoutButton = 19,
    SettingsWindowPrivacyPolicy = 20,
    SettingsWindowRestorePurchase = 21,

    #endregion

    #region Bank

    /// <summary>
    /// Bank texts fill 26 through 30, and 22 to 25 have no member.
    /// </summary>
    BankWindowTitle = 26,
    BankWindowText = 27,
    BankWindowForLabel = 28,
    BankWindowHitLabel = 29,
    BankWindowProfitLabel = 30,

    #endregion

    #region Level

    LevelTasksWindowGoalsLabel = 41,

    #endregion

    #region LevelExit

    /// <summary>
    /// Level exit texts fill 51 through 55, and auth texts follow at 61 through 68.
    /// </summary>
    LevelExitWindowTitle = 51,
    LevelExitWindowText = 52,
    LevelExitWindowQuitButton = 53,
    LevelExitWindowResumeButton = 54,
    LevelExitWindowMetaworldText = 55,

    #endregion

    #region Auth

    AuthWindowMessage1 = 61,
    AuthWindowMessage2 = 62,
    AuthWindowHeader = 63,
    AuthWindowSuccessButton = 64,
    AuthWindowConnectingTo = 65,
    AuthWindowConnected = 66,
    AuthWindowConnectionFailed = 67,
    AuthWindowConnectionTryAgain = 68,

    #endregion

    #region MAIL

    /// <summary>
    /// Mail values span 76 to 94, but 86, 87 and 90 have no member.
    /// </summary>
    thanksForLife = 76,
    thanksForBonus = 77,
    thaksForKey = 78,
    lifeForYou = 79,
    keyForYou = 80,
    lifeFromFriends = 81,
    keyFromFriends = 82,

    MailWindowHeader = 83,
    MailWindowMessage = 84,
    MailCoins = 85,

    MailLivesResponse = 88,
    MailLivesRequest = 89,

    MailButtonAccept = 91,
    MailButtonSend = 92,

    MailWindowNoMessages = 93,
    MailLivesGiftResponse = 94,

    #endregion

    #region Ad

    AdWindowHeader = 101,
    AdWindowMessage = 102,
    AdWindowButton = 103,

    #endregion

    #region LevelStart

    LevelStartWindowTitle = 116,

    LevelStartWindowTasksLabel = 117,
    LevelStartWindowMiniTopPosition = 118,

    LevelStartWindowButtonPlay = 119,

    LevelStartWindowScore = 120,

    LevelStartWindowInviteFriends = 121,
    LevelStartWindowBestScores = 122,

    LevelStartWindowAuthMessage = 123,

    #endregion

    #region Champion

    PostChampionTitle = 136,
    PostChampionMessage = 137,
    ChampionWindowTitle = 138,
    ChampionWindowMessage = 139,
    ChampionWindowShare = 140,

    #endregion

    #region Paywall

    /// <summary>
    /// Paywall texts fill 146 through 157, twelve members.
    /// </summary>
    PaywallWindowTitle = 146,
    PaywallWindowFirstMapMessage = 147,
    PaywallWindowNeedMapToContinueMessage = 148,
    PaywallWindowButtonFree = 149,
    PaywallWindowBuy = 150,
    PaywallWindowGetForFree = 151,
    PaywallWindowWin = 152,
    PaywallWindowTryToWin = 153,
    PaywallWindowFirstMapFree = 154,
    PaywallWindowNeedToPay = 155,
    PaywallWindowGet = 156,
    PaywallWindowAceInTheHoleButton = 157,

    #endregion

    #region EndMoves

    EndMovesWindowTitle = 166,

    EndMovesWindowButtonFree = 167,
    EndMovesWindowAskFriends = 168,
    EndMovesWindowWatchVideo = 169,
    EndMovesWindowVideoEnded = 170,
    EndMovesWindowContinue = 171,
    EndMovesWindowNoInternet = 172,
    EndMovesWindowNotAvailable = 173,

    #endregion

    #region NoConnection

    NoConnectionWindowTitle = 176,
    NoConnectionWindowText = 177,
    NoConnectionWindowOkButton = 178,

    #endregion

    #region PURCHASE FAILED
    /// <summary>
    /// PurchaseFailedMessage at 179 sits between NoConnection (176 to 178) and InfoWindowHeader
    /// (180). It is apart from the purchase-failed texts at -370 to -368.
    /// </summary>
    PurchaseFailedMessage = 179,
    #endregion

    #region Info

    InfoWindowHeader = 180,

    #endregion

    #region Loose

    LooseWindowBackButton = 191,

    #endregion

    #region SelectFriends

    /// <summary>
    /// The SelectFriends band runs 216 to 230 but skips 221 and 222.
    /// </summary>
    SelectFriendsWindowFindLabel = 216,
    SelectFriendsWindowSelectAllLabel = 217,
    SelectFriendsWindowSelectedLabel = 218,
    SelectFriendsWindowSendInviteTitle = 219,
    SelectFriendsWindowRequestLivesTitle = 220,
    SelectFriendsWindowSendInviteButton = 223,
    SelectFriendsWindowRequestLivesButton = 224,
    SelectFriendsWindowGiftLivesTitle = 225,
    SelectFriendsWindowGiftLivesMessage = 226,
    SelectFriendsWindowGiftLivesButton = 227,

    VkInviteButtonText = 228,
    SelectFriendsWindowSendInviteMessage = 229,

    InviteWallPostForOK = 230,

    #endregion

    #region LooseWindow

    /// <summary>
    /// TryAgainText at 236 and LooseWindowReplayButton at 237 are adjacent values in two regions
    /// that share one heading. The second region then jumps from 238 to 240, leaving 239 without a
    /// member.
    /// </summary>
    TryAgainText = 236,

    #endregion

    #region LooseWindow

    LooseWindowReplayButton = 237,
    LooseWindowTitle = 238,
    LooseWindowBackSpecialButton = 240,
    LooseWindowTitleForPaywall = 241,
    LooseWindowSkipButton = 242,
    LooseWindowSkipButtonFree = 243,

    #endregion

    #region OfferWindow

    /// <summary>
    /// Offer window values skip 253 and 256; the Fairytale pair follows at 258 and 259.
    /// </summary>
    OfferWindowHeaderNovice = 251,
    OfferWindowHeaderAdventure = 252,
    OfferWindowMessageNovice = 254,
    OfferWindowMessageAdventure = 255,
    OfferWindowBuy = 257,
    OfferWindowHeaderFairytale = 258,
    OfferWindowMessageFairytale = 259,

    #endregion

    #region NewSeason

    /// <summary>
    /// New season texts fill 271 through 276, including the post texts at 275 and 276.
    /// </summary>
    NewSeasonWindowTitle = 271,
    NewSeasonWindowNewAdventuresMessage = 272,
    NewSeasonWindowShare = 273,
    NewSeasonWindowGoAhead = 274,
    PostSeasonTitle = 275,
    PostSeasonMessage = 276,

    #endregion

    #region FreeMovesRequest

    /// <summary>
    /// Free-moves request texts fill 286 through 293 without gaps.
    /// </summary>
    SelectFriendsWindowRequestMovesTitle = 286,
    playWithFriends1 = 287,
    playWithFriends2 = 288,
    playWithFriends3 = 289,
    playWithFriends4 = 290,
    FreeMovesRequestText = 291,

    SelectFriendsWindowNotFoundText = 292,
    giftLifeFriends = 293,

    #endregion

    #region Win

    WinWindowTitle = 306,
    WinWindowTopLabel = 307,
    WinWindowPositionLabel = 308,
    WinWindowShareLabel = 309,
    WinWindowOkButton = 310,
    PostWinLevelTitle = 311,
    PostWinLevelMessage = 312,
    WinWindowRestart = 313,

    #endregion

    #region BuyBonus

    /// <summary>
    /// The small regions from here to 364 each begin one past a multiple of ten: 321, 341, 351 and
    /// 361.
    /// </summary>
    BuyBonusWindowHitLabel = 321,
    BuyBonusWindowFor = 322,

    #endregion

    #region TutorWindow

    TutorWindowTitle = 341,
    TutorWindowText = 342,
    TutorWindowOkButton = 343,

    #endregion

    #region ConfirmWindow

    ConfirmWindowTitle = 351,
    ConfirmWindowMessage = 352,
    ConfirmWindowButton = 353,

    #endregion

    #region RateApp

    RateAppWindowTitle = 361,
    RateAppWindowLikeLabel = 362,
    RateAppWindowLaterLabel = 363,
    RateAppWindowText = 364,

    #endregion

    #region LivesWindow

    /// <summary>
    /// Lives window texts take 401 to 406, and the Exit region continues at 407 with no gap between
    /// the bands.
    /// </summary>
    LivesWindowTitle = 401,
    LivesWindowFor = 402,

    LivesWindowYouHave = 403,

    LivesWindowAskFriend = 404,
    LivesWindowBuy = 405,
    LivesWindowAsk = 406,

    #endregion

    #region Exit

    ExitWindowTitle = 407,
    ExitWindowWantToLeave = 408,
    ExitWindowQuit = 409,
    ExitWindowCancel = 410,

    #endregion

    #region Quest

    /// <summary>
    /// Quest texts fill 426 through 436, eleven members.
    /// </summary>
    QuestWindowTitle = 426,
    QuestWindowMessage = 427,
    QuestWindowGetReward = 428,
    QuestWindowInstallGame = 429,
    QuestWindowCompleteLevels = 430,
    QuestWindowJoinPage = 431,
    QuestWindowFriendsInGame = 432,
    QuestWindowJoinSocial = 433,
    QuestWindowJoinSocialButton = 434,
    QuestWindowFriendsInGameButton = 435,
    QuestWindowButtonPlay = 436,

    #endregion

    #region Daily bounus gift

    DailyBonusWindowTitle = 441,
    DailyBonusWindowReward = 442,
    DailyBonusWindowEveryDay = 443,
    DailyBonusWindowTakeIt = 444,
    DailyBonusWindowInvite = 445,
    DailyBonusWindowToday = 446,
    DailyBonusWindowDay = 447,
    DailyBonusWindowMoves = 448,

    #endregion

    #region RewardWindow

    /// <summary>
    /// Reward, info and offer-wall texts each hold a single value: 461, 471 and 481.
    /// </summary>
    RewardWindowMessage = 461,

    #endregion

    #region InfoWindow

    InfoWindowMixer = 471,

    #endregion

    #region OfferWallWindow

    OfferWallDownloadButton = 481,

    #endregion

    #region SECTION MAIN - WORD, MENU, ETC
    /// <summary>
    /// Main-section words fill 501 through 531 without gaps, 31 members, ending with
    /// MetaworldBonusPanelUseButton at 531.
    /// </summary>
    PlayAsGuest = 501,
    PlayLabel = 502,
    LoadingLabel = 503,
    AuthorizationLabel = 504,
    ButtonLoginLabel = 505,
    SliderOnText = 506,
    SliderOffText = 507,
    SettingsLogoutButtonText = 508,
    AppName = 509,
    ButtonLabelClose = 510,
    DaysKey = 511,
    FullLives = 512,
    GameFieldBonusDisabledLabel = 513,
    BonusDescriptionCancelButton = 514,
    ComingSoonMessage = 515,
    ComingSoonButton = 516,
    ClosedSeasonMessage = 517,
    ClosedSeasonButton = 518,
    ApplicationUpdateMenuButton = 519,
    ApplicationUpdateMapMessage = 520,
    ApplicationUpdateMapUpdateButton = 521,
    ApplicationUpdateMapReturnButton = 522,
    GameFieldTutorialEnd = 523,
    LastTargetMessage = 524,
    LastTargetUseButton = 525,
    LastTargetUseButtonFor = 526,
    TutorialNextButton = 527,
    RewardPanelMessage = 528,
    MetaworldMapTutorialMessage = 529,
    UnlimDays = 530,
    MetaworldBonusPanelUseButton = 531,
    #endregion

    #region SECTION NOTIFICATIONS

    /// <summary>
    /// Notification texts start at 1001, the first band above 1000.
    /// </summary>
    LocalNotificationLives = 1001,
    LocalNotificationDay1 = 1002,
    LocalNotificationDay2 = 1003,
    LocalNotificationDay3 = 1004,
    LocalNotificationDay4 = 1005,
    /// <summary>
    /// AceInTheHoleOfferNotification at 1006 sits among the notifications, apart from the ace in
    /// the hole window texts at -150 to -148.
    /// </summary>
    AceInTheHoleOfferNotification = 1006,
    #endregion

    #region SECTION BONUSES DIALOGS
    /// <summary>
    /// Bonus dialog texts alternate name and description: names take the odd values 1051 to 1059,
    /// descriptions the even values 1052 to 1060.
    /// </summary>
    BonusPickaxeName = 1051,
    BonusPickaxeDesciption = 1052,
    BonusThunderName = 1053,
    BonusThunderDescription = 1054,
    BonusTyphoonName = 1055,
    BonusTyphoonDescription = 1056,
    BonusStormName = 1057,
    BonusStormDescription = 1058,
    BonusCannonName = 1059,
    BonusCannonDescription = 1060,
    #endregion

    #region DIGGER TUTORIAL
    /// <summary>
    /// Digger tutorial steps hold 1081 and 1082, the highest values in the enum.
    /// </summary>
    DiggerTutorialStep1Message = 1081,
    DiggerTutorialStep2Message = 1082,
    #endregion
}
