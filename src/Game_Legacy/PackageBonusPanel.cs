/*
 * Declares a bonus panel type that adds no members to BaseBonusPanel.
 */
namespace Game_Legacy
{
    public class PackageBonusPanel : BaseBonusPanel
    {
    }
}
