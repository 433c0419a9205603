/*
 * Identifies five development sections: server settings, main progress, match-3, coins, portal.
 */
namespace Development.Sections
{
    public enum SectionId
    {
        ServerSettings,
        MainProgress,
        Match3,
        Coins,
        Portal
    }
}
