/*
 * Data-free event, published when a bonus panel's cancel handler runs.
 */
namespace Game.Bonuses.Events
{
    public class BonusPanelCancelButtonClickEvent
    {
    } 
}
