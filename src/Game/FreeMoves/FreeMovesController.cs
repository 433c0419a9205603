/*
 * Limits the free-moves offer to three uses per local calendar day, with the count kept in
 * PlayerPrefs through FreeMovesDataHolder. Initialize loads the saved data and resets the count
 * whenever the stored date is not today. It must run before either property is read or set,
 * because it creates the holder.
 */
using System;
using UnityEngine;
using Zenject;

namespace Game.FreeMoves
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
            get { return _isFreeMovesUsed; }
            set
            {
                _isFreeMovesUsed = value;
                if (_isFreeMovesUsed)
                {
                    // Each true assignment adds one use and saves, even if the flag was already
                    // true; assigning false only clears the flag.
                    _dataHolder.Data.AttemptsCount++;
                    _dataHolder.Data.CheckTime = DateTime.Now;
                    _dataHolder.WriteData();
                }
            }
        }

        public bool IsFreeMovesAvailable
        {
            // With MAX_ATTEMPTS_COUNT 3, counts 0, 1 and 2 allow the offer and 3 blocks it until
            // the date changes.
            get { return _dataHolder.Data.AttemptsCount < MAX_ATTEMPTS_COUNT; }
        }
    }
}
