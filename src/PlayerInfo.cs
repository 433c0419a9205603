using System;
using Payment.Signals;
using UnityEngine;
using Zenject;

/// <summary>
/// The data holder is static, so the static properties need an instance to have been constructed
/// first.
/// </summary>
public class PlayerInfo : IInitializable
{
    /// <summary>
    /// Мелко-говно, но пусть будет статик
    /// Модель оплатил ли данный пользователь хотя-бы раз в жизни
    /// </summary>
    public static bool PayingAllTime
    {
        get { return _dataHolder.Data.PayingAllTime || _dataHolder.Data.GetValidPayments().Count > 0; }
    }

    /// <summary>
    /// Модель - оплачивал ли пользователь по крайней мере одну покупку за последние З0 дней
    /// </summary>
    public static bool Paying30Days
    {
        get { return _dataHolder.Data.GetValidPaymentForLast30Days().Count > 0; }
    }

    private static PlayerPrefsDataHolder<PlayerInfoData> _dataHolder;
    private readonly ItemPurchaseSuccededSignal _itemPurchaseSuccededSignal;

    public PlayerInfo(PlayerPrefsDataHolder<PlayerInfoData> dataHolder, ItemPurchaseSuccededSignal itemPurchaseSuccededSignal)
    {
        _dataHolder = dataHolder;
        _itemPurchaseSuccededSignal = itemPurchaseSuccededSignal;
    }

    public void Initialize()
    {
        // это для миграции данных из обычных плеерпрефсов в данные модели
        if (UserDataHolder.GetTotalPurchasesCount() > 0)
        {
            // Resetting the old counter makes this migration run only once.
            _dataHolder.Data.PayingAllTime = true;
            UserDataHolder.ResetTotalPurcasesCount();
            _dataHolder.WriteData();
        }

        _itemPurchaseSuccededSignal.Event += (purchaseData =>
        {
            // Every succeeded purchase is stored, whatever its check code. Only the getters filter
            // by Success.
            _dataHolder.Data.Payments.Add(new PaymentData(purchaseData.CheckResult.GetCode(), purchaseData.Type));
            _dataHolder.WriteData();
        });
    }
}
