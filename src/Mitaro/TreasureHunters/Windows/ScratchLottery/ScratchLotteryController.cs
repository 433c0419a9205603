/*
 * Thin wrapper that gives the window the saved scratch lottery data held in PlayerPrefsDataHolder
 * and a way to write it back after changes.
 */
namespace Mitaro.TreasureHunters.Windows.ScratchLottery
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

        /// <summary>
        /// The window calls this after each change it makes to the object returned by GetData.
        /// </summary>
        public void WriteData()
        {
            _dataHolder.WriteData();
        }
    }
}
