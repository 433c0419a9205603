/*
 * Tracks free-move uses and allows up to three before IsFreeMovesAvailable turns false. Counts are
 * persisted through FreeMovesDataHolder. Initialize resets the count when the stored check date
 * differs from today's local date, so the limit applies per calendar day as seen at startup.
 */
using System;
using Zenject;

namespace Mitaro.TreasureHunters.Game.FreeMoves
{
    public class FreeMovesController : IFreeMovesController, IInitializable
    {
        private const int MAX_ATTEMPTS_COUNT = 3;

        private FreeMovesDataHolder _dataHolder;
        
        private bool _isFreeMovesUsed;

        public void Initialize()
        {
            _dataHolder = new FreeMovesDataHolder();

            if (DateTime.Now.Date != _dataHolder.Data.CheckTime.Date)
            {
                _dataHolder.Data.CheckTime = DateTime.Now;
                _dataHolder.Data.AttemptsCount = 0;
                _dataHolder.WriteData();
            }
        }

        public bool IsFreeMovesUsedInThisGame
        {
            get => _isFreeMovesUsed;
            // Each assignment of true counts one use, stamps the time and saves at once; false
            // only clears the flag.
            set
            {
                _isFreeMovesUsed = value;
                if (_isFreeMovesUsed)
                {
                    _dataHolder.Data.AttemptsCount++;
                    _dataHolder.Data.CheckTime = DateTime.Now;
                    _dataHolder.WriteData();
                }
            }
        }

        public bool IsFreeMovesAvailable => _dataHolder.Data.AttemptsCount < MAX_ATTEMPTS_COUNT;
    }
}
