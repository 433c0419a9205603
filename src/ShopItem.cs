/*
 * Holds one shop entry read from a JSON object: its type, id, default price fields, old-price
 * factor and reward amounts. ReadFromJson fills the fields in place, and the reward block is read
 * by walking the static REWARD_KEYS table, so only reward types listed there are picked up and
 * other keys in the reward object are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonObject;
using System;
using Rewards;

public class ShopItem
{
    public ShopItemType Type;
    public string Id;

    public string DefaultPrice;
    public string DefaultCurrencyCode;
    public double DefaultPriceValue;

    public Dictionary<RewardType, int> Rewards;
    public float OldPriceFactor;

    public ShopItem()
    {
        Rewards = new Dictionary<RewardType, int>();
    }

    public void ReadFromJson(JSON jsonObject)
    {
        string type = jsonObject.ToString("type");
        // Enum.Parse is case-sensitive here and throws if the string names no ShopItemType member.
        Type = (ShopItemType)Enum.Parse(typeof(ShopItemType), type);

        Id = jsonObject.ToString("id");

        DefaultPrice = jsonObject.ToString("default_price");
        DefaultPriceValue = jsonObject.ToFloat("default_price_value");
        DefaultCurrencyCode = jsonObject.ToString("default_currency_code");

        OldPriceFactor = jsonObject.ToFloat("old_price_factor");

        if (jsonObject.fields.ContainsKey("reward"))
        {
            var obj = jsonObject.ToJSON("reward");
            foreach (var key in REWARD_KEYS.Keys)
            {
                string entry = REWARD_KEYS[key];
                if (obj.fields.ContainsKey(entry))
                {
                    // Rewards is created once in the constructor and never cleared, so calling
                    // ReadFromJson twice on the same item throws here on the first repeated reward
                    // key.
                    Rewards.Add(key, obj.ToInt(entry));
                }
            }
        }
    }


    /// <summary>
    /// Maps each reward type to its key inside the reward object; a reward type not listed here is
    /// never read.
    /// </summary>
    private static Dictionary<RewardType, string> REWARD_KEYS = new Dictionary<RewardType, string>()
        {
            {RewardType.Coins, "coins"},
            {RewardType.SingleBonus, "single_bonus"},
            {RewardType.LineBonus, "line_bonus"},
            {RewardType.MixerBonus, "mixer_bonus"},

            {RewardType.Lives, "lives"},
            {RewardType.Moves, "moves"},

            {RewardType.CoinsAndBonuses, "coins_and_bonuses"},
            {RewardType.CoinsAndBonuses2, "coins_and_bonuses_2"},
            {RewardType.Paywall, "paywall"},


            {RewardType.ScratchLotteryTicket, "scratch_lottery_ticket"},
            {RewardType.UnlimitedLives, "unlimited_lives"},
            {RewardType.MetaworldLevel, "metaworld_level"},
            {RewardType.CrossLinesBonus, "cross_lines_bonus"},
            {RewardType.RhombusBonus, "rhombus_bonus"},
            {RewardType.Crystals, "crystals"},
            {RewardType.MetaworldV2Booster, "metaworld_v2_booster"}
        };
}
