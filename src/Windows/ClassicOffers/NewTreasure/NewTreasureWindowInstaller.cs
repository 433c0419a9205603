/*
 * Registers the new-treasure window under WindowId.NewTreasure with the classic offer installer.
 */
namespace Windows.ClassicOffers.NewTreasure
{
    public class NewTreasureWindowInstaller : ClassicOfferWindowInstaller<NewTreasureWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.NewTreasure;
    }
}
