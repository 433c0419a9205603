// The rewrite's members of the lives window's params (no file of the project held them), written from their
// callers: the rewrite opens the lives window through WindowsManager with where it was called from
// (`new LivesWindowParams(LivesWindowOrigin.LivesPanel)`), and its sections read Origin. The primary's members of
// this class stay as they are.
namespace Windows.Lives
{
	public partial class LivesWindowParams : IWindowParams
	{
		public readonly LivesWindowOrigin Origin;

		public LivesWindowParams(LivesWindowOrigin origin)
		{
			Origin = origin;
		}
	}
}
