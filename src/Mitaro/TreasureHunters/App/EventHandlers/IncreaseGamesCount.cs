/*
 * Counts played games by handling scene initialization. When the game scene starts with a normal
 * or paywall level, it increments the stored games count and writes it back immediately. Other
 * scenes, missing params and metaworld levels leave the count unchanged.
 */
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Scenes.Events;

namespace Mitaro.TreasureHunters.App.EventHandlers {
	public class IncreaseGamesCount : IEventHandler<SceneInitialized> {
		private readonly SceneParamsRepository _sceneParamsRepository;
		private readonly PlayerPrefsDataHolder<ApplicationData> _appData;
		
		public IncreaseGamesCount(SceneParamsRepository sceneParamsRepository, PlayerPrefsDataHolder<ApplicationData> appData) {
			_sceneParamsRepository = sceneParamsRepository;
			_appData = appData;
		}

		public void Handle(SceneInitialized eventMessage) {
			if (eventMessage.SceneId != SceneId.Game) {
				return;
			}
			
			var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

			if (gameParams != null) {
				if (gameParams.LevelType == LevelType.Normal || gameParams.LevelType == LevelType.PayWall) {
					_appData.Data.GamesCount++;
					_appData.WriteData();
				}
			}
		}
	}
}
