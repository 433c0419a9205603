/*
 * Keeps the player's coin balance in a PlayerPrefs-backed holder. Every change is written back
 * first and then announced through the OnCoinsChanged delegate and a published CoinsChangedEvent.
 * Initialize copies the balance from UserDataHolder just once, guarded by a flag stored with the
 * data.
 */
using Zenject;
using Coins.Events;
using System;
using Currency;

namespace Coins
{
  public class CoinsController : ICoinsController, IInitializable
  {
    public Action<int> OnCoinsChanged { get; set; }
    private readonly PlayerPrefsDataHolder<CoinsData> _dataHolder;

    public CoinsController(PlayerPrefsDataHolder<CoinsData> dataHolder)
    {
      _dataHolder = dataHolder;
    }

    public void Initialize()
    {
      // Once the flag has been saved, later launches keep the holder's own value instead of
      // copying it again.
      if (!_dataHolder.Data.IsDataTransferred)
      {
        _dataHolder.Data.IsDataTransferred = true;
        _dataHolder.Data.Coins = UserDataHolder.GetCoins();
        _dataHolder.WriteData();
      }
    }

    public int GetCoinsCount()
    {
      return _dataHolder.Data.Coins;
    }

    /// <summary>
    /// No lower bound is checked here, so spending more than the balance makes it negative: 100
    /// coins minus 150 leaves -50.
    /// </summary>
    public void DecreaseCoinsCount(int count)
    {
      _dataHolder.Data.Coins -= count;
      _dataHolder.WriteData();
      InvokeCoinsChangedEvent();
      EventPublisher.Publish(new UserSpentCoinsEvent(count));
    }

    public void IncreaseCoinsCount(int count)
    {
      _dataHolder.Data.Coins += count;
      _dataHolder.WriteData();
      InvokeCoinsChangedEvent();
    }

    public bool IsEnoughCoins(int coins)
    {
      return _dataHolder.Data.Coins >= coins;
    }

    private void InvokeCoinsChangedEvent()
    {
      if (OnCoinsChanged != null)
        OnCoinsChanged.Invoke(_dataHolder.Data.Coins);

      EventPublisher.Publish(new CoinsChangedEvent(_dataHolder.Data.Coins));
    }
  }
}
