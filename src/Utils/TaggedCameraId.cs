/*
 * Nine camera ids, from LoadingScreen at 0 to StandaloneDummies at 8.
 */
namespace Utils
{
	public enum TaggedCameraId
	{
				LoadingScreen,
				RewardsPanel,
				SceneUi,
				SceneContent,
				Windows,
				Match3TopPanels,
				Tutorial,

				Development,

				StandaloneDummies
	}
}
