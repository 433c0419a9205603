/*
 * Scene identifiers, from Preloader at 0 to MetaworldV2 at 5.
 */
namespace Mitaro.TreasureHunters.Scenes {
	public enum SceneId {
		Preloader, Menu, Map, Game, Metaworld, MetaworldV2
	}
}
