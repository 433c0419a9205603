/*
 * Exposes the persisted new-season flag and season number, and each setter saves to PlayerPrefs
 * immediately. The holder is created in Initialize, so the properties work only after Zenject has
 * run it.
 */
namespace Mitaro.TreasureHunters.Windows.NewSeason
{
	public class NewSeasonWindowDataController : Zenject.IInitializable
	{
		private NewSeasonDataHolder _dataHolder;

		public void Initialize()
		{
			_dataHolder = new NewSeasonDataHolder();
		}

		public bool NeedToShowNewSeasonWindow
		{
			get{ return _dataHolder.Data.NeedToShowNewSeasonWindow; }
			set{
				_dataHolder.Data.NeedToShowNewSeasonWindow = value;
				_dataHolder.WriteData();
			}
		}

		public int SeasonNumber
		{
			get{ return _dataHolder.Data.SeasonNumber; }
			set{
				_dataHolder.Data.SeasonNumber = value;
				_dataHolder.WriteData();
			}
		}
	}
}
