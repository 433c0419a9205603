/*
 * Holds why the level was lost; the defeat windows turn Exit into RestartAfterExit when replaying.
 */
namespace Windows.LevelDefeat
{
    public class LevelDefeatWindowParams : BaseWindowParams
    { 
        public LevelLoseContext CallReason;
        
        
        public LevelDefeatWindowParams(LevelLoseContext callReason)
        {
            CallReason = callReason;
        }
    }
}
