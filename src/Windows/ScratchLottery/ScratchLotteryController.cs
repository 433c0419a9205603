/*
 * Gives callers the scratch lottery data held by a PlayerPrefsDataHolder; GetData returns the
 * holder's Data, and WriteData delegates the write to the holder.
 */
using UnityEngine;

namespace Windows.ScratchLottery
{
    public class ScratchLotteryController
    {
        private readonly PlayerPrefsDataHolder<ScratchLotteryData> _dataHolder;

        public ScratchLotteryController(PlayerPrefsDataHolder<ScratchLotteryData> dataHolder)
        {
            _dataHolder = dataHolder;
        }

        public ScratchLotteryData GetData()
        {
            return _dataHolder.Data;
        }

        public void WriteData()
        {
            _dataHolder.WriteData();
        }
    }
}
