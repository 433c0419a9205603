// The rewrite opens the rate window through its WindowsManager (the match win window, with the callback that loads
// the map), which takes IWindowParams; the primary's members of this class stay as they are.
namespace Windows.RateApp
{
	public partial class RateAppWindowParams : IWindowParams
	{
	}
}
