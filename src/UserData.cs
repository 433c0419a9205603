/*
 * Holds the player's whole saved profile: lives, coins, boosters, timers, social login and
 * progress. Progress is kept as 51 paywalled seasons plus two six-level metaworld seasons.
 * ReadFormJson fills an already constructed instance from a JSON string, and ToJsonString writes
 * it back with the same keys. Reading therefore relies on the constructor having built every
 * season and metaworld object. Coin changes go through the Coins property, which publishes a spend
 * event whenever the balance falls.
 */
using System;
using Coins.Events;

using Facebook.MiniJSON;
using JsonObject;

using PlayerData;

using Zenject;

[Serializable]
public class UserData
{
	public bool GiftToken;
	public string Unlimited;
	public int Lives;
	public SeasonWithPaywall[] Seasons;
	public Season Metaworld;
    public Season MetaworldV2;
	public Social.SocialNetworkType LastSocialType;
	public string LastSocialUserId;
	public string LiveTime;
	public int SingeBonus;
	public int LineBonus;
	public int MixerBonus;
	public int DayGift;
	public string VisitTime;
	public int ExtraMovesGift;
	public string LastInActionTime;
	public int AmountBonusesUsed;
	public string LastMovesRequestTime;
    public bool IsFreePaywallUsed;
    public bool IsFirstPaywallLoosed;
    public int TotalPurchasedCount;

	private int _coins;

	/// <summary>
	/// Defaults for a new profile: 5 lives, one of each booster, 250 coins, and a last moves
	/// request set two days in the past. Every season and metaworld object is built here, because
	/// ReadFormJson writes into them instead of creating them.
	/// </summary>
	public UserData()
	{
		Lives = 5;
		SingeBonus = 1;
		LineBonus = 1;
		MixerBonus = 1;
		Unlimited = string.Empty;
		VisitTime = string.Empty;
		LastSocialType = Social.SocialNetworkType.None;
		LastSocialUserId = string.Empty;
		ExtraMovesGift = 0;
		Seasons = new SeasonWithPaywall[51];
        IsFreePaywallUsed = false;
        IsFirstPaywallLoosed = false;
		LiveTime = DateTime.Now.ToString(TIME_PATTERN);
		LastMovesRequestTime = DateTime.Now.AddDays(-2).ToString(TIME_PATTERN);
		// This assignment goes through the setter. _coins is still 0, so delta is 0 - 250 = -250,
		// and no spend event is published.
		Coins = 250;
		DayGift = 0;
		for (int i = 0; i < Seasons.Length; i++)
		{
			Seasons[i] = new SeasonWithPaywall(20);
		}
		Metaworld = new Season(6);
        MetaworldV2 = new Season(6);
	}

	public int Coins
	{
		get
		{
			return _coins;
		}
		// The setter publishes only decreases, with the amount lost. Going from 300 to 250
		// publishes 50. Going from 250 to 300, or setting the same value, publishes nothing.
		set
		{
			var delta = _coins - value;
			if (delta > 0)
			{
				EventPublisher.Publish(new UserSpentCoinsEvent(delta));
			}

			_coins = value;
		}
	}

	#region Set/Get data
    private const string LIVES_KEY                 = "lives";
    private const string UNLIMITED_KEY             = "unlimited";
	private const string SEASONS_KEY               = "seasons";
	private const string METAWORLD_KEY             = "metaworld";
    private const string METAWORLD_V2_KEY          = "metaworld_v2";
	private const string LAST_LIVE_TIME_KEY        = "live_time";
	private const string COINS_KEY                 = "coins";
	private const string LAST_SOCIAL_TYPE_KEY      = "last_social_type";
	private const string LAST_SOCIAL_USER_ID_KEY   = "last_social_user_id";
	private const string SINGLE_BONUS_KEY          = "single_bonus";
	private const string LINE_BONUS_KEY            = "line_bonus";
	private const string TORNADOS_KEY              = "tornados";
    private const string TOTAL_PURCHASED_COUNT_KEY = "total_purchased_count";

	//daily gifts
	private const string VISIT_TIME_KEY      = "visit_time";
	private const string DAY_GIFT_KEY        = "day_gift";
	private const string GIFT_TOKEN_KEY      = "gift_token";
	/// <summary>
	/// This pattern is public so other code can format and read the time strings stored here, such
	/// as LiveTime and LastMovesRequestTime.
	/// </summary>
	public const string TIME_PATTERN         = "yyyy.MM.dd HH:mm:ss";
	private const string EXTRA_MOVES_GIFT_KEY   = "extra_moves_gift";

    //tournaments
	private const string LAST_IN_ACTION_KEY     = "last_in_action";
	private const string AMOUNT_BONUSES_USED_KEY = "amount_bonuses_used";
	private const string CROSSPROMO_TIME_KEY    = "crosspromo_time";

    private const string OPENED_GIFTS_BAGS_KEY  = "opened_gifts_bags";
	private const string LAST_MOVES_REQUEST_TIME = "last_moves_request_time";
    private const string IS_FREE_PAYWALL_USED    = "is_free_paywall_used";
    private const string IS_FIRST_PAYWALL_LOOSED = "is_first_paywall_loosed";

	/// <summary>
	/// Overwrites the fields from a serialized profile. It expects a freshly constructed instance
	/// whose Seasons and metaworld objects already exist.
	/// </summary>
	public void ReadFormJson(string inputJson)
	{
		var inputObject = new JSON(inputJson);
		Lives = inputObject.ToInt (LIVES_KEY);
		LiveTime = inputObject.ToString(LAST_LIVE_TIME_KEY);
		// Coins is set through the property. If the loaded balance is below the current one, a
		// spend event is published; for example, the default 250 followed by a stored 100
		// publishes 150.
		Coins = inputObject.ToInt(COINS_KEY);
		Unlimited = inputObject.ToString(UNLIMITED_KEY);
		VisitTime = inputObject.ToString(VISIT_TIME_KEY);
		LastSocialType = (Social.SocialNetworkType)inputObject.ToInt(LAST_SOCIAL_TYPE_KEY);
		LastSocialUserId = inputObject.ToString(LAST_SOCIAL_USER_ID_KEY);
		SingeBonus = inputObject.ToInt(SINGLE_BONUS_KEY);
		LineBonus = inputObject.ToInt(LINE_BONUS_KEY);
		MixerBonus = inputObject.ToInt(TORNADOS_KEY);
        TotalPurchasedCount = inputObject.ToInt(TOTAL_PURCHASED_COUNT_KEY);
		DayGift = inputObject.ToInt(DAY_GIFT_KEY);
		GiftToken = inputObject.ToBoolean(GIFT_TOKEN_KEY);
		ExtraMovesGift = inputObject.ToInt(EXTRA_MOVES_GIFT_KEY);
		AmountBonusesUsed = inputObject.ToInt(AMOUNT_BONUSES_USED_KEY);
		// Each stored season is read into the existing entry with the same index. The stored array
		// must not be longer than Seasons, which is 51 by default. Seasons past the end of a
		// shorter stored array keep their defaults.
		var seasonsObject = inputObject.ToArray<JSON>(SEASONS_KEY);
		for (int i = 0; i < seasonsObject.Length; i++)
		{
			Seasons[i].ReadFormJson(seasonsObject[i]);
		}

		// The metaworld keys are checked first. A profile without them keeps the empty six-level
		// seasons from the constructor.
		if (inputObject.fields.ContainsKey(METAWORLD_KEY))
		{
			Metaworld.ReadFormJson(inputObject[METAWORLD_KEY] as JSON);
		}

        if (inputObject.fields.ContainsKey(METAWORLD_V2_KEY))
        {
            MetaworldV2.ReadFormJson(inputObject[METAWORLD_V2_KEY] as JSON);
        }

		LastInActionTime = inputObject.ToString (LAST_IN_ACTION_KEY);

        IsFreePaywallUsed = inputObject.ToBoolean(IS_FREE_PAYWALL_USED);
        IsFirstPaywallLoosed = inputObject.ToBoolean(IS_FIRST_PAYWALL_LOOSED);

		// The stored request time is used only if the key exists. If it lies 24 hours or more in
		// the future, it is reset to one day before now. For example, a value 25 hours ahead
		// becomes yesterday at the current time. Past values and values less than a day ahead are
		// kept.
		if (inputObject.fields.ContainsKey(LAST_MOVES_REQUEST_TIME))
		{
		    LastMovesRequestTime = inputObject.ToString(LAST_MOVES_REQUEST_TIME);
		    if (DateTime.Parse(LastMovesRequestTime).Subtract(DateTime.Now).TotalHours >= 24)
		    {
		        LastMovesRequestTime = DateTime.Now.AddDays(-1).ToString(TIME_PATTERN);
		    }
		}
	}

	/// <summary>
	/// Writes every season in full, all 51 with 20 levels each, and both metaworlds. It uses the
	/// same keys that ReadFormJson reads, so the two round-trip.
	/// </summary>
	public string ToJsonString()
	{
		var inputObject = new JSON();

		var seasonsJSON = new JSON[Seasons.Length];
		for (int i = 0; i < Seasons.Length; i++)
		{
			seasonsJSON[i] = Seasons[i].ToJsonObject();
		}

		inputObject.fields.Add(METAWORLD_KEY, Metaworld.ToJsonObject());
        inputObject.fields.Add(METAWORLD_V2_KEY,MetaworldV2.ToJsonObject());
		inputObject.fields.Add(LIVES_KEY, Lives);
		inputObject.fields.Add(SEASONS_KEY, seasonsJSON);
		inputObject.fields.Add(LAST_LIVE_TIME_KEY, LiveTime);
		inputObject.fields.Add(COINS_KEY, Coins);
		inputObject.fields.Add(UNLIMITED_KEY, Unlimited);
		inputObject.fields.Add(LAST_SOCIAL_TYPE_KEY, (int)LastSocialType);
		inputObject.fields.Add(LAST_SOCIAL_USER_ID_KEY, LastSocialUserId);
		inputObject.fields.Add(SINGLE_BONUS_KEY, SingeBonus);
		inputObject.fields.Add(LINE_BONUS_KEY, LineBonus);
		// MixerBonus is stored under the "tornados" key, which ReadFormJson also reads back into
		// MixerBonus.
		inputObject.fields.Add(TORNADOS_KEY, MixerBonus);

		inputObject.fields.Add(VISIT_TIME_KEY, VisitTime);
		inputObject.fields.Add(DAY_GIFT_KEY, DayGift);
		inputObject.fields.Add(GIFT_TOKEN_KEY, GiftToken);
		inputObject.fields.Add(EXTRA_MOVES_GIFT_KEY, ExtraMovesGift);

        inputObject.fields.Add(TOTAL_PURCHASED_COUNT_KEY, TotalPurchasedCount);

		inputObject.fields.Add(LAST_IN_ACTION_KEY,LastInActionTime);
		inputObject.fields.Add(AMOUNT_BONUSES_USED_KEY, AmountBonusesUsed);

        inputObject.fields.Add(IS_FREE_PAYWALL_USED, IsFreePaywallUsed);
        inputObject.fields.Add(IS_FIRST_PAYWALL_LOOSED, IsFirstPaywallLoosed);

		inputObject.fields.Add(LAST_MOVES_REQUEST_TIME, LastMovesRequestTime);
		return inputObject.serialized;
	}
	#endregion
}
