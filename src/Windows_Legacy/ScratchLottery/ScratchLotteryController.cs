/*
 * Gives callers shared access to the scratch lottery model. GetData returns the same injected
 * instance every time; callers change it in place and then call WriteData, which flags it through
 * SetDirty.
 */
using Currency;
using Models.Roots.Players.Other;
using Scenes.Match3.Bonuses;
using Zenject;

namespace Windows_Legacy.ScratchLottery
{
    public class ScratchLotteryController
    {
        private readonly ScratchLotteryModel _dataHolder;
        
        public ScratchLotteryController(ScratchLotteryModel dataHolder)
        {
            _dataHolder = dataHolder;
        }

        public ScratchLotteryModel GetData()
        {
            return _dataHolder;
        }

        public void WriteData()
        {
            _dataHolder.SetDirty();
        }
    }
}
