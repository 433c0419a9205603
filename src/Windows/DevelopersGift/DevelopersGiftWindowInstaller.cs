/*
 * Registers the developers gift window under WindowId.DevelopersGift with the base installer.
 */
namespace Windows.DevelopersGift
{
    public class DevelopersGiftWindowInstaller : WindowInstaller<DevelopersGiftWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.DevelopersGift;
    }
}
