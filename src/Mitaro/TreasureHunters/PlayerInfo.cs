/*
 * Tracks whether the player has paid, using stored PaymentData records. PlayerInfo keeps its data
 * holder in a static field so the static PayingAllTime and Paying30Days checks can be read
 * anywhere. Those checks therefore need an instance to have been constructed first. On Initialize
 * it folds a legacy purchase counter into the PayingAllTime flag, then records one PaymentData
 * entry for each successful-purchase signal.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zenject;
using Mitaro.TreasureHunters.Payment.Signals;

namespace Mitaro.TreasureHunters
{
    public class PaymentData : IPlayerPrefsData
    {
        [JsonField]
        public PaymentCheckResultCode CheckResultCode;

        [JsonField]
        public ShopItemType ShopType;

        /// <summary>
        /// Defaults to the time the record is created, so a new record is stamped when the purchase
        /// signal is handled.
        /// </summary>
        [JsonField]
        public DateTime ConsumeDateUtc = DateTime.UtcNow;

        public PaymentData(PaymentCheckResultCode checkResultCode, ShopItemType shopType)
        {
            CheckResultCode = checkResultCode;
            ShopType = shopType;
        }

        public PaymentData()
        {
        }
    }

    public class PlayerInfo : IInitializable
    {
        private static PlayerPrefsDataHolder<PlayerInfoData> _dataHolder;
        private readonly ItemPurchaseSuccededSignal _itemPurchaseSuccededSignal;

        public PlayerInfo(PlayerPrefsDataHolder<PlayerInfoData> dataHolder, ItemPurchaseSuccededSignal itemPurchaseSuccededSignal)
        {
            _dataHolder = dataHolder;
            _itemPurchaseSuccededSignal = itemPurchaseSuccededSignal;
        }

        /// <summary>
        /// True when the legacy flag is set or any stored payment has the Success check code.
        /// </summary>
        public static bool PayingAllTime
        {
            get { return _dataHolder.Data.PayingAllTime || _dataHolder.Data.GetValidPayments().Count > 0; }
        }

        public static bool Paying30Days
        {
            get { return _dataHolder.Data.GetValidPaymentForLast30Days().Count > 0; }
        }

        /// <summary>
        /// The migration runs only while the old counter is positive. Resetting the counter after
        /// setting the flag stops later starts from repeating the write.
        /// </summary>
        public void Initialize()
        {
            if (UserDataHolder.GetTotalPurchasesCount() > 0) {
                _dataHolder.Data.PayingAllTime = true;

                UserDataHolder.ResetTotalPurcasesCount();
                _dataHolder.WriteData();
            }

            // Each successful purchase appends one record with its check result code and saves at
            // once, whatever the code. Only Success records count in the getters.
            _itemPurchaseSuccededSignal.Event += purchaseData => {
                _dataHolder.Data.Payments.Add(new PaymentData(purchaseData.CheckResult.GetCode(), purchaseData.Type));
                _dataHolder.WriteData();
            };
        }
    }

    [CryptedData("CRYPT_KEY_PLACEHOLDER", "CRYPT_SALT_PLACEHOLDER")]
    [JsonField]
    public class PlayerInfoData : IPlayerPrefsData
    {
        [JsonField]
        public bool PayingAllTime;

        [JsonField]
        public List<PaymentData> Payments = new List<PaymentData>();

        public List<PaymentData> GetValidPayments()
        {
            return Payments.Where(p => p.CheckResultCode == PaymentCheckResultCode.Success).ToList();
        }

        public List<PaymentData> GetValidPaymentForLast30Days()
        {
            // A payment counts for 30 days after ConsumeDateUtc. The comparison is strict, so a
            // record stamped at 12:00 UTC stops counting at 12:00 UTC exactly 30 days later.
            return Payments.Where(p => p.CheckResultCode == PaymentCheckResultCode.Success && p.ConsumeDateUtc.AddDays(30) > DateTime.UtcNow).ToList();
        }
    }
}
