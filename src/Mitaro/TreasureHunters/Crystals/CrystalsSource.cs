/*
 * Where crystals came from, passed to SendGetCrystalsEvent: WinLevel = 0, WinMetaworldV2 = 1.
 */
namespace Crystals
{
    public enum CrystalsSource
    {
        WinLevel,
		WinMetaworldV2,
    }
}
