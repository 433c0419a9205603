/*
 * Empty marker event published when an application update is available.
 */
namespace Mitaro.TreasureHunters.ApplicationUpdate.Events
{
    public class ApplicationUpdateAvailable
    {
    }
}
