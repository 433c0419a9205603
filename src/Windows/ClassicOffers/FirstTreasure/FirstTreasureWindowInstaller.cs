/*
 * Registers the first-treasure window under WindowId.FirstTreasure through the shared classic
 * offer installer.
 */
namespace Windows.ClassicOffers.FirstTreasure
{
    public class FirstTreasureWindowInstaller : ClassicOfferWindowInstaller<FirstTreasureWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.FirstTreasure;
    }
}
