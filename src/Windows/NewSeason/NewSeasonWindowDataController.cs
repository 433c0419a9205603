/*
 * Holds the new-season data for the game. Initialize loads the holder, and each property setter
 * updates the data and writes it to PlayerPrefs at once. The properties must not be read or set
 * before Initialize, because _dataHolder is null until then.
 */
using UnityEngine;
using Windows.LoadLevel;
using Zenject;

namespace Windows.NewSeason
{
    public class NewSeasonWindowDataController : IInitializable
    {
        private NewSeasonDataHolder _dataHolder;
        
        public void Initialize()
        {
            _dataHolder = new NewSeasonDataHolder();
        }

        public bool NeedToShowNewSeasonWindow
        {
            get { return _dataHolder.Data.NeedToShowNewSeasonWindow; }
            set
            {
                _dataHolder.Data.NeedToShowNewSeasonWindow = value;
                _dataHolder.WriteData();
            }
        }

        public int SeasonNumber
        {
            get { return _dataHolder.Data.SeasonNumber; }
            set
            {
                _dataHolder.Data.SeasonNumber = value;
                _dataHolder.WriteData();
            }
        }
    }
}
