/*
 * Layer ids set explicitly, not in declaration order. Windows (8) is the lowest and Tutorial (14)
 * the highest.
 */
namespace Utils.Layers
{
	public enum LayerId
	{
			SceneContent = 11,
			SceneUi = 10,
			Windows = 8,
			LoadingScreen = 9,

			Rewards = 12,
			TopPanels = 13,
			Tutorial = 14
	}
}
