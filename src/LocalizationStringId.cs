/// <summary>
/// Assigns an integer to every localizable text key, grouped by window or feature in #region
/// blocks. Most groups fix their first value and let the following members count up by one, so each
/// group fills a contiguous band; values run from -2000 through negative bands up to 1082. Region
/// directives only fold code in the editor and never change values, and where a value is explicit
/// its position in the file does not matter. A member without an initializer takes the previous
/// member's value plus one, so inserting or moving such a member renumbers every later member of
/// its run.
/// </summary>
public enum LocalizationStringId {
    #region IndependenceDayOfferDiscountWindow
    /// <summary>
    /// The lowest band runs -2000 to -1998; the single-window groups after it step upward by ten or
    /// five, up to -1935.
    /// </summary>
    IndependenceDayOfferDiscountWindowHeader = -2000,
    IndependenceDayOfferDiscountWindowExcellentMessage = -1999,
    IndependenceDayOfferDiscountWindowReplay = -1998,
    #endregion

    #region DiggerExitWindow
    DiggerExitWindowMessage = -1990,
    #endregion

    #region LevelDefeatWindow
    LevelDefeatWindowYouWontLoseLifeMessage = -1980,
    LevelDefeatWindowNoPossibleCombinationsMessage = -1979,
    #endregion
    
    #region MitaroGiftWindow
    MitaroGiftWindowHeader = -1970,
    MitaroGiftWindowMessage = -1969,
    #endregion
    
    #region FirstTreasureWindow
    FirstTreasureWindowTitle = -1960,
    #endregion

    #region NewTreasureWindow
    /// <summary>
    /// NewTreasureWindowTitle sits five above FirstTreasureWindowTitle, leaving -1959 to -1956
    /// unused.
    /// </summary>
    NewTreasureWindowTitle = -1955,
    #endregion

    #region SecretOfferWindow
    /// <summary>
    /// The four offer keys run -1950 to -1947, so a fifth would take -1946, still below
    /// SecretOfferRewardWindowYour at -1940.
    /// </summary>
    SecretOfferWindowTitle = -1950,
    SecretOfferWindowBuyNow = -1949,
    SecretOfferWindowAndReceive = -1948,
    SecretOfferWindowMore = -1947,
    #endregion

    #region SecretOfferRewardWindow
    SecretOfferRewardWindowYour = -1940,
    #endregion

    #region ForceUpdateWindow
    ForceUpdateWindowMessage = -1935,
    ForceUpdateWindowUpdateButton = 1934,
    #endregion
    
    #region Seasons Titles
    /// <summary>
    /// Only the first season name is explicit: SeasonName1 is -999 and SeasonName62 is -1000 + 62 =
    /// -938, so season n maps to -1000 + n. A SeasonName63 would be -937, and the band is free up
    /// to -501.
    /// </summary>
    SeasonName0 = -1000,
    SeasonName1,
    SeasonName2,
    SeasonName3,
    SeasonName4,
    SeasonName5,
    SeasonName6,
    SeasonName7,
    SeasonName8,
    SeasonName9,
    SeasonName10,
    SeasonName11,
    SeasonName12,
    SeasonName13,
    SeasonName14,
    SeasonName15,
    SeasonName16,
    SeasonName17,
    SeasonName18,
    SeasonName19,
    SeasonName20,
    SeasonName21,
    SeasonName22,
    SeasonName23,
    SeasonName24,
    SeasonName25,
    SeasonName26,
    SeasonName27,
    SeasonName28,
    SeasonName29,
    SeasonName30,
    SeasonName31,
    SeasonName32,
    SeasonName33,
    SeasonName34,
    SeasonName35,
    SeasonName36,
    SeasonName37,
    SeasonName38,
    SeasonName39,
    SeasonName40,
    SeasonName41,
    SeasonName42,
    SeasonName43,
    SeasonName44,
    SeasonName45,
    SeasonName46,
    SeasonName47,
    SeasonName48,
    SeasonName49,
    SeasonName50,
    SeasonName51,
    SeasonName52,
    SeasonName53,
    SeasonName54,
    SeasonName55,
    SeasonName56,
    SeasonName57,
    SeasonName58,
    SeasonName59,
    SeasonName60,
    SeasonName61,
    SeasonName62,
    #endregion
    
    #region tutorial texts
    /// <summary>
    /// Twenty-six implicit members run from -500 to -475, ending directly below tutorial8_text1 =
    /// -474, so a member appended to this run would share -474 with it.
    /// </summary>
    tutorialLevel1_text1b = -500,
    tutorialLevel2_text1b,
    tutorialLevel2_text2b,
    tutorialLevel4_text1b,
    tutorialLevel4_text2b,
    tutorialLevel4_text3b,
    tutorialLevel5_text1b,
    tutorialLevel6_text1b,
    tutorialLevel8_text1b,
    tutorialLevel8_text2b,
    tutorialLevel10_text1b,
    tutorialLevel10_text2b,
    tutorialLevel11_text1b,
    tutorialLevel15_text1b,
    tutorialLevel16_text1b,
    tutorialLevel18_text1b,
    tutorialLevel21_text1b,
    tutorialLevel22_text1b,
    tutorialLevel30_text1b,
    tutorialLevel30_text2b,
    tutorialLevel41_text1b,
    tutorialLevel61_text1b,
    tutorialLevel61_text2b,
    /// <summary>
    /// Values follow declaration order, not level number: tutorialLevel51_text1b is -477, above
    /// both level 61 keys at -479 and -478.
    /// </summary>
    tutorialLevel51_text1b,
    tutorialLevel81_text1b,
    tutorialLevel92_text1b,
    #endregion

    #region tutorial windows 1-700
    /// <summary>
    /// Explicit consecutive values -474 to -456; tutorial1_text1 is last at -456 although its
    /// tutorial number is lowest.
    /// </summary>
    tutorial8_text1 = -474,
    tutorial10_text1 = -473,
    tutorial11_text1 = -472,
    tutorial12_text1 = -471,
    tutorial13_text1 = -470,
    tutorial14_text1 = -469,
    tutorial14_text2 = -468,
    tutorial15_text1 = -467,
    tutorial16_text1 = -466,
    tutorial16_text2 = -465,
    tutorial17_text1 = -464,
    tutorial17_text2 = -463,
    tutorial17_text3 = -462,
    tutorial18_text1 = -461,
    tutorial18_text2 = -460,
    tutorial21_text1 = -459,
    tutorial21_text2 = -458,
    tutorial21_text3 = -457,
    tutorial1_text1 = -456,

    #endregion
    
    #region IndependenceDayOfferWindow
    /// <summary>
    /// Five consecutive values, -400 to -396, after a gap that follows the tutorial windows ending
    /// at -456.
    /// </summary>
    IndependenceDayOfferWindowHeader = -400,
    IndependenceDayOfferSpecialOfferMessage = -399,
    IndependenceDayOfferPlayMessage = -398,
    IndependenceDayOfferMakeBetter = -397,
    IndependenceDayOfferPlayButton = -396,
    #endregion
    
    #region EasterSpecialOfferWindow
    EasterSpecialOfferWindowHeader = -385,
    EasterSpecialOfferWindowEndsIn = -384,
    #endregion
    
    #region PurchasesRestoredWindow
    PurchasesRestoredWindowMessage = -375,
    #endregion
    
    #region PurchaseFailedWindow
    PurchaseFailedWindowMessageDearPlayer = -370,
    PurchaseFailedWindowMessageRestore = -369,
    PurchaseFailedWindowHeader = -368,
    #endregion

    #region MetaworldV2Messages
    /// <summary>
    /// The two MetaworldV2 messages are five apart, leaving -359 to -356 unused.
    /// </summary>
    MetaworldV2MessageNotEnoughCrystals = -360,
    MetaworldV2LockedMessage = -355,
    #endregion
    
    #region LevelWinMetaworldV2Reward
    LevelWinMetaworldV2Reward = -350,
    #endregion
    
    #region LevelStartMetaworldV2ChooseBooster
    LevelStartMetaworldV2ChooseBooster = -340,
    LevelStartMetaworldV2UseBoosterFree = -339,
    /// <summary>
    /// Having no initializer and following -339, this member is -338.
    /// </summary>
    LevelStartMetaworldV2BoosterTutorial,
    #endregion
    
    #region MetaworldShopWindow
    MetaworldShopWindowTitle = -330,
    #endregion
    
    #region NewSeasonOfferWindow
    /// <summary>
    /// Six members from -320 to -315; the next band begins at -300.
    /// </summary>
    NewSeasonOfferWindowTitle = -320,
    NewSeasonOfferWindowStartNewSeason,
    NewSeasonOfferWindowWithLowPrice,
    NewSeasonOfferWindowAttention,
    NewSeasonOfferWindowEndsIn,
    NewSeasonOfferWindowOneHour,
    #endregion
    
    #region ValentinesDayWindow
    ValentinesDayWindowTitle = -300,
    ValentinesDayWindowMessage,
    ValentinesDayWindowTimerTitle,
    #endregion
    
    #region MetaworldWinWindow
    /// <summary>
    /// Eight members, -280 to -273, with MetaworldWinWindowCrystalsMessage last at -273.
    /// </summary>
    MetaworldWinWindowTitle = -280,
    MetaworldWinWindowYouWinMessage,
    MetaworldWinWindowRewardMessage,
    MetaworldWinWindowCoinsMessage,
    MetaworldWinWindowUnlimitedLivesMessage,
    MetaworldWinWindowGetRewardButtonMessage,
    MetaworldWinWindowComeBackMessage,
    MetaworldWinWindowCrystalsMessage,
    #endregion
    
    #region MetaworldTutorialWindow
    /// <summary>
    /// Eight members, -260 to -253, well below SeasonsListWindowHeader at -230.
    /// </summary>
    MetaworldTutorialWindowTitle = -260,
    MetaworldTutorialWindowWelcomeMessage,
    MetaworldTutorialWindowInTheEndMessage,
    MetaworldTutorialWindowStarsMessage,
    MetaworldTutorialWindowNoLivesMessage,
    MetaworldTutorialWindowNoBonusesMessage,
    MetaworldTutorialWindowUnlimitedLives,
    MetaworldTutorialWindowGift,
    #endregion
    
    #region SeasonsListWindow
    SeasonsListWindowHeader = -230,
    SeasonsListWindowLevels,
    #endregion
    
    #region ScratchLotteryWindow
    /// <summary>
    /// Seven members, -200 to -194.
    /// </summary>
    ScratchLotteryWindowHeader = -200,
    ScratchLotteryWindowPressTheButton,
    ScratchLotteryWindowFree,
    ScratchLotteryWindowChooseThreeCells,
    ScratchLotteryWindowTryToWinMore,
    ScratchLotteryWindowWowThatTheWin,
    ScratchLotteryWindowWaiting,
    #endregion
    
    #region GPGWindow
    /// <summary>
    /// Five members, -165 to -161.
    /// </summary>
    GPGWindowHeader = -165,
    GPGWindowMessageActive,
    GPGWindowMessageInactive,
    GPGWindowAchievementsButton,
    GPGWindowLoginButton,
    #endregion
    
    #region AceInTheHoleOfferWindow
    AceInTheHoleOfferWindowHeader = -150,
    AceInTheHoleOfferWindowMessage,
    AceInTheHoleOfferWindowTimer,
    #endregion
    
    #region VelvetSeasonOfferWindow
    /// <summary>
    /// Four members, -140 to -137, leaving -136 to -131 free before VideoSkippedWindowHeader at
    /// -130.
    /// </summary>
    VelvetSeasonOfferWindowHeader = -140,
    VelvetSeasonOfferWindowMessage,
    VelvetSeasonOfferWindowDiscount,
    VelvetSeasonOfferWindowTimer,
    #endregion
    
    #region VideoSkippedWindow
    VideoSkippedWindowHeader = -130,
    VideoSkippedWindowMessage,
    #endregion
    
    #region RequestWindow
    /// <summary>
    /// Six members, -120 to -115, ending with RequestWindowMovesRequestMessage.
    /// </summary>
    RequestWindowTitle = -120,
    RequestWindowLivesMailMessage,
    RequestWindowButton,
    RequestWindowLivesMessage,
    RequestWindowMovesMessage,
    RequestWindowMovesRequestMessage,
    #endregion
    
    #region LivesGiftWindowMessage
    LivesGiftWindowTitle = -100,
    LivesGiftWindowMessage,
    LivesGiftWindowButton,
    #endregion
    
    #region InviteFriendsWindow
    InviteFriendsWindowTitle = -80,
    InviteFriendsWindowMessage,
    InviteFriendsWindowFindPlaceholder,
    InviteFriendsWindowInviteButton,
    InviteFriendsWindowSelectAllButton,
    #endregion
    
    #region ClearFieldWindow
    /// <summary>
    /// Twelve members, -60 to -49, so DragonMessage and LianaMessage are -50 and -49; further
    /// additions here can take -48 up to -16 before reaching UpdateWindowTitle.
    /// </summary>
    ClearFieldWindowTitle = -60,
    ClearFieldWindowBombMessage,
    ClearFieldWindowCatsMessage,
    ClearFieldWindowOwlsMessage,
    ClearFieldWindowSandsMessage,
    ClearFieldWindowBombsButton,
    ClearFieldWindowFor,
    ClearFieldWindowClearButton,
    ClearFieldWindowRetryButton,
    ClearFieldWindowFindButton,
    ClearFieldWindowDragonMessage,
    ClearFieldWindowLianaMessage,
    #endregion
    
    #region UpdateWindow
    /// <summary>
    /// Four members, -15 to -12; -11 to -1 stay unused before LangWindowTitle.
    /// </summary>
    UpdateWindowTitle = -15,
    UpdateWindowCurrentVersion,
    UpdateWindowUpdateTo,
    UpdateWindowUpdateTitle,
    #endregion

    #region LangWindow 1-10
    /// <summary>
    /// LangWindowTitle is 0, the default of this enum type, so an unassigned LocalizationStringId
    /// field reads as LangWindowTitle.
    /// </summary>
    LangWindowTitle = 0,
    LangWindowLangRu,
    LangWindowLangEn,
    #endregion

    #region SettingWindow 11-30
    /// <summary>
    /// Every Settings key is written out, 11 to 22, so reordering these lines changes no value.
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
    SettingsWindowMessageGameroom = 22,
    #endregion

    #region BankWindow 26-30
    /// <summary>
    /// Bank keys 26 to 30 follow a gap of 23 to 25 after SettingsWindowMessageGameroom.
    /// </summary>
    BankWindowTitle = 26,
    BankWindowText = 27,
    BankWindowForLabel = 28,
    BankWindowHitLabel = 29,
    BankWindowProfitLabel = 30,
    #endregion
    
    #region LevelTasksWindow
    LevelTasksWindowGoalsLabel = 41,
    #endregion

    #region LevelExitWindow
    LevelExitWindowTitle = 51,
    LevelExitWindowText = 52,
    LevelExitWindowQuitButton = 53,
    LevelExitWindowResumeButton = 54,
    LevelExitWindowMetaworldText = 55,
    #endregion

    #region AuthWindow 61-75
    AuthWindowMessage1 = 61,
    AuthWindowMessage2 = 62,
    AuthWindowHeader = 63,
    AuthWindowSuccessButton = 64,
    AuthWindowConnectingTo = 65,
    AuthWindowConnected = 66,
    AuthWindowConnectionFailed = 67,
    AuthWindowConnectionTryAgain = 68,
    #endregion

    #region NotificationMessages 76-82
    thanksForLife = 76,
    thanksForBonus = 77,
    thaksForKey = 78,
    lifeForYou = 79,
    keyForYou = 80,
    lifeFromFriends = 81,
    keyFromFriends = 82,
    #endregion

    #region MailWindow 83-100
    /// <summary>
    /// Mail values skip 86, 87 and 90; the gaps come from the explicit initializers, not from
    /// removed members.
    /// </summary>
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

    #region AdWindow 101-105
    AdWindowHeader = 101,
    AdWindowMessage = 102,
    AdWindowButton = 103,
    #endregion

    #region LevelStartWindow 116-135
    LevelStartWindowTitle = 116,
    LevelStartWindowTasksLabel = 117,
    LevelStartWindowMiniTopPosition = 118,
    LevelStartWindowButtonPlay = 119,
    LevelStartWindowScore = 120,
    LevelStartWindowInviteFriends = 121,
    LevelStartWindowBestScores = 122,
    LevelStartWindowAuthMessage = 123,
    LevelStartWindowTitleDifficult = 124,
    #endregion

    #region ChampionWindow
    PostChampionTitle = 136, // winning once in a season - popup before ChampionWindow
    PostChampionMessage = 137, // winning once in a season - popup before ChampionWindow
    ChampionWindowTitle = 138,
    ChampionWindowMessage = 139,
    ChampionWindowShare = 140,
    #endregion

    #region PaywallWindow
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

    #region EndMovesWindow
    /// <summary>
    /// EndMoves 166 to 173 is followed by NoConnection at 176 to 178, PurchaseFailedMessage at 179
    /// and InfoWindowHeader at 180.
    /// </summary>
    EndMovesWindowTitle = 166,
    EndMovesWindowButtonFree = 167,
    EndMovesWindowAskFriends = 168,
    EndMovesWindowWatchVideo = 169,
    EndMovesWindowVideoEnded = 170,
    EndMovesWindowContinue = 171,
    EndMovesWindowNoInternet = 172,
    EndMovesWindowNotAvailable = 173,
    #endregion

    #region NoConnectionWindow
    NoConnectionWindowTitle = 176,
    NoConnectionWindowText = 177,
    NoConnectionWindowOkButton = 178,
    #endregion

    #region PurchaseFailedWindow
    /// <summary>
    /// A PurchaseFailedWindow region also holds -370 to -368; same-named regions do not tie their
    /// values together.
    /// </summary>
    PurchaseFailedMessage = 179,
    #endregion

    #region InfoWindow
    InfoWindowHeader = 180,
    #endregion

    #region LooseWindow
    LooseWindowBackButton = 191,
    #endregion

    #region SelectFriendsWindow
    /// <summary>
    /// An implicit run covers 216 to 220; SelectFriendsWindowSendInviteButton restarts at 223,
    /// leaving 221 and 222 unused, and the second run continues to InviteWallPostForOK at 230.
    /// </summary>
    SelectFriendsWindowFindLabel = 216,
    SelectFriendsWindowSelectAllLabel,
    SelectFriendsWindowSelectedLabel,
    SelectFriendsWindowSendInviteTitle,
    SelectFriendsWindowRequestLivesTitle,
    SelectFriendsWindowSendInviteButton = 223,
    SelectFriendsWindowRequestLivesButton,
    SelectFriendsWindowGiftLivesTitle,
    SelectFriendsWindowGiftLivesMessage,
    SelectFriendsWindowGiftLivesButton,
    VkInviteButtonText, //228
    SelectFriendsWindowSendInviteMessage,
    InviteWallPostForOK,
    #endregion

    #region LooseWindow 236-250
    /// <summary>
    /// Explicit values 236 to 243, with 239 unused.
    /// </summary>
    TryAgainText = 236,
    LooseWindowReplayButton = 237,
    LooseWindowTitle = 238,
    LooseWindowBackSpecialButton = 240,
    LooseWindowTitleForPaywall = 241,
    LooseWindowSkipButton = 242,
    LooseWindowSkipButtonFree = 243,
    #endregion

    #region OfferWindow
    /// <summary>
    /// Explicit and implicit values interleave: Adventure header 252, Novice message 254, Adventure
    /// message 255, Buy 257, then the Fairytale header and message at 258 and 259.
    /// </summary>
    OfferWindowHeaderNovice = 251,
    OfferWindowHeaderAdventure,
    OfferWindowMessageNovice = 254,
    OfferWindowMessageAdventure,
    OfferWindowBuy = 257,
    OfferWindowHeaderFairytale,
    OfferWindowMessageFairytale,
    #endregion

    #region NewSeasonWindow
    /// <summary>
    /// Four members, 271 to 274, directly before PostSeasonTitle at 275.
    /// </summary>
    NewSeasonWindowTitle = 271,
    NewSeasonWindowNewAdventuresMessage,
    NewSeasonWindowShare,
    NewSeasonWindowGoAhead,
    #endregion

    #region PostSeasonWindow
    PostSeasonTitle = 275, // popup after the end of the season
    PostSeasonMessage = 276, // popup after the end of the season
    #endregion

    #region RequestSlot
    /// <summary>
    /// An implicit run from 286 through giftLifeFriends at 293.
    /// </summary>
    SelectFriendsWindowRequestMovesTitle = 286,
    playWithFriends1,
    playWithFriends2,
    playWithFriends3,
    playWithFriends4,
    FreeMovesRequestText,
    SelectFriendsWindowNotFoundText,
    giftLifeFriends,
    #endregion

    #region WinWindow
    /// <summary>
    /// Explicit values 306 to 313.
    /// </summary>
    WinWindowTitle = 306,
    WinWindowTopLabel = 307, // - text in the rating window
    WinWindowPositionLabel = 308, // - text in the rating window - number of friends
    WinWindowShareLabel = 309,
    WinWindowOkButton = 310,
    PostWinLevelTitle = 311,
    PostWinLevelMessage = 312,
    WinWindowRestart = 313,
    #endregion

    #region BuyBonusWindow
    BuyBonusWindowHitLabel = 321,
    BuyBonusWindowFor = 322,
    #endregion

    #region TutorWindow
    TutorWindowTitle = 341,
    TutorWindowText = 342,
    TutorWindowOkButton = 343,
    #endregion
    
    #region ConfirmWindowMessage
    ConfirmWindowTitle = 351,
    ConfirmWindowMessage = 352,
    ConfirmWindowButton = 353,
    #endregion
    
    #region RatingWindow
    RateAppWindowTitle = 361,
    RateAppWindowLikeLabel = 362,
    RateAppWindowLaterLabel = 363,
    RateAppWindowText = 364,
    #endregion

    #region LivesWindow 401-420
    LivesWindowTitle = 401,
    LivesWindowFor = 402,
    LivesWindowYouHave = 403,
    LivesWindowAskFriend = 404,
    LivesWindowBuy = 405,
    LivesWindowAsk = 406,
    #endregion

    #region ExitWindow 401-420
    /// <summary>
    /// ExitWindow continues LivesWindow's numbering, 407 to 410 after 401 to 406.
    /// </summary>
    ExitWindowTitle = 407,
    ExitWindowWantToLeave = 408,
    ExitWindowQuit = 409,
    ExitWindowCancel = 410,
    #endregion

    #region QuestWindow 426-436
    /// <summary>
    /// Eleven members, 426 to 436.
    /// </summary>
    QuestWindowTitle = 426,
    QuestWindowMessage,
    QuestWindowGetReward,
    QuestWindowInstallGame,
    QuestWindowCompleteLevels,
    QuestWindowJoinPage,
    QuestWindowFriendsInGame,
    QuestWindowJoinSocial,
    QuestWindowJoinSocialButton,
    QuestWindowFriendsInGameButton,
    QuestWindowButtonPlay,
    #endregion

    #region DailyBonusWindow
    /// <summary>
    /// Eight members, 441 to 448.
    /// </summary>
    DailyBonusWindowTitle = 441,
    DailyBonusWindowReward,
    DailyBonusWindowEveryDay,
    DailyBonusWindowTakeIt,
    DailyBonusWindowInvite,
    DailyBonusWindowToday,
    DailyBonusWindowDay,
    DailyBonusWindowMoves,
    #endregion

    #region RewardWindow
    RewardWindowMessage = 461,
    #endregion
    
    #region InfoWindow
    /// <summary>
    /// InfoWindow also names the region holding InfoWindowHeader at 180; only the values matter,
    /// not the region name.
    /// </summary>
    InfoWindowMixer = 471,
    #endregion
    
    #region OfferWall
    OfferWallDownloadButton = 481,
    #endregion
    
    //casual Forest Story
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
    /// <summary>
    /// Values 519 to 522 are unused between ClosedSeasonButton and GameFieldTutorialEnd.
    /// </summary>
    GameFieldTutorialEnd = 523,
    LastTargetMessage = 524,
    LastTargetUseButton = 525,
    LastTargetUseButtonFor = 526,
    TutorialNextButton = 527,
    RewardPanelMessage = 528,
    MetaworldMapTutorialMessage = 529,
    UnlimDays = 530,
    MetaworldBonusPanelUseButton = 531,
    VkName = 532,
    OkName = 533,
    FbName = 534,
    DescribeYourProblem = 535,
    //Bonuses
    BonusPickaxeName = 1051,
    /// <summary>
    /// Each bonus name is followed by its description at value plus one, from 1051 and 1052 for
    /// pickaxe through 1059 and 1060 for cannon.
    /// </summary>
    BonusPickaxeDesciption = 1052,
    BonusThunderName = 1053,
    BonusThunderDescription = 1054,
    BonusTyphoonName = 1055,
    BonusTyphoonDescription = 1056,
    BonusStormName = 1057,
    BonusStormDescription = 1058,
    BonusCannonName = 1059,
    BonusCannonDescription = 1060,
    
    //Digger Tutorial
    DiggerTutorialStep1Message = 1081,
    DiggerTutorialStep2Message = 1082,
    
    //Local Notification
    LocalNotificationLives = 1001,
    /// <summary>
    /// The notification band 1001 to 1006 lies below the bonus and digger bands declared above it,
    /// which is allowed because these values are explicit.
    /// </summary>
    LocalNotificationDay1 = 1002,
    LocalNotificationDay2 = 1003,
    LocalNotificationDay3 = 1004,
    LocalNotificationDay4 = 1005,
    AceInTheHoleOfferNotification = 1006,
}
