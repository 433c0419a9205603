/*
 * A named player data type for sync replies that adds nothing to BasePlayerData.
 */
namespace SelmeTo
{
    public class SyncData : BasePlayerData
    {
    }
}
