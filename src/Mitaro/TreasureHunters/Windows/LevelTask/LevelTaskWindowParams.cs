/*
 * Carries the optional action that LevelTaskWindow invokes from OnClose when the window closes.
 */
using System;
using Mitaro.TreasureHunters.Windows.BaseWindowTypes;

namespace Mitaro.TreasureHunters.Windows.LevelTask
{
    public class LevelTaskWindowParams : BaseWindowParams
    {
        public Action Callback;
        
        public LevelTaskWindowParams(Action callback)
        {
            Callback = callback;
        }
    }
}
