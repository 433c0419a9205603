/*
 * Allows at most three free-move uses per local calendar day, stored through FreeMovesDataHolder.
 * Initialize must run first: it creates the holder and resets the count when the stored date is
 * not today.
 */
using System;
using Legacy.ExceptionCollecting;
using Match3.Modules;
using Zenject;
using UnityEngine;

namespace Game_Legacy.FreeMoves
{
	public class FreeMovesController : IFreeMovesController, IInitializable
	{
		private const int MAX_ATTEMPTS_COUNT = 3;

		private FreeMovesDataHolder _dataHolder;

		private bool _isFreeMovesUsed;

		public bool IsFreeMovesUsedInThisGame {
			get {
				return _isFreeMovesUsed;
			}
			// Each assignment of true counts one use and saves, even when the value was already
			// true.
			set {
				_isFreeMovesUsed = value;
				if (_isFreeMovesUsed)
				{
					_dataHolder.Data.AttemptsCount++;
					_dataHolder.Data.CheckTime = DateTime.Now;
					_dataHolder.WriteData();
				}
			}
		}

		public bool IsFreeMovesAvailable
		{
			get
			{
				return _dataHolder.Data.AttemptsCount < MAX_ATTEMPTS_COUNT;
			}
		}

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
	}
}
