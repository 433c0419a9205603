using System;
using System.Collections.Generic;
using System.Linq;
using Rewards;

// A store product of the products config (no file of the project held it), written from its callers: the
// purchasers read ProductId, StoreId, Price and Rewards; the transaction analytics read IsOffer.
namespace Purchasing.Products
{
    [Serializable]
    public class Product
    {
        public ProductId ProductId;
        public string StoreId;
        public bool IsOffer;
        public Price Price = new Price();
        public Rewards Rewards = new Rewards();
    }

    [Serializable]
    public class Price
    {
        public float Value;
        // The old (struck-out) price is the price times this.
        public float OldValueMul = 1f;
        public string CurrencyCode;
    }

    [Serializable]
    public class Rewards
    {
        public List<IReward> All = new List<IReward>();

        public IReward this[RewardId rewardId]
        {
            get { return All.First(r => r.RewardId == rewardId); }
        }
    }
}
