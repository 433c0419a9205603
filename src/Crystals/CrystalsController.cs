/*
 * Keeps the player's crystal balance in a PlayerPrefs-backed holder. Every change is saved and
 * then announced through the OnCrystalsChanged delegate and a published CrystalsChanged event.
 * Initialize registers two event handlers with EventSubscriptions and Dispose removes the same
 * two, so the two calls belong together.
 */
using System;
using Crystals.Events;
using Crystals.EventHandlers;
using Zenject;

namespace Crystals
{
  public class CrystalsController : ICrystalsController, IInitializable, IDisposable
  {
    public Action<int> OnCrystalsChanged { get; set; }
    private readonly PlayerPrefsDataHolder<CrystalsData> _dataHolder;

    public CrystalsController(PlayerPrefsDataHolder<CrystalsData> dataHolder)
    {
      _dataHolder = dataHolder;
    }

    public int GetCrystalsCount()
    {
      return _dataHolder.Data.Crystals;
    }

    /// <summary>
    /// No lower bound is checked, so taking 15 from 10 crystals leaves -5.
    /// </summary>
    public void DecreaseCrystalsCount(int count)
    {
      _dataHolder.Data.Crystals -= count;
      _dataHolder.WriteData();
      InvokeCoinsChangedEvent();
    }

    public void IncreaseCrystalsCount(int count)
    {
      _dataHolder.Data.Crystals += count;
      _dataHolder.WriteData();
      InvokeCoinsChangedEvent();
    }

    /// <summary>
    /// Returns true when the balance exactly equals the amount, since 5 &gt;= 5.
    /// </summary>
    public bool IsEnoughCrystals(int crystals)
    {
      return _dataHolder.Data.Crystals >= crystals;
    }

    private void InvokeCoinsChangedEvent()
    {
      if (OnCrystalsChanged != null)
        OnCrystalsChanged.Invoke(_dataHolder.Data.Crystals);

      EventPublisher.Publish(new CrystalsChanged(_dataHolder.Data.Crystals));
    }

    public void Initialize()
    {
      EventSubscriptions.Add<GenerateCrystalsChangedSignal>();
      EventSubscriptions.Add<AddCrystalIfUserWonLevel>();
    }

    public void Dispose()
    {
      EventSubscriptions.Remove<GenerateCrystalsChangedSignal>();
      EventSubscriptions.Remove<AddCrystalIfUserWonLevel>();
    }
  }
}
