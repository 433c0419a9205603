/*
 * Loads a season level into the editor, either typed in or chosen at random. Undo history is
 * cleared, the loader's level replaces the edited one, and that level becomes the first history
 * step.
 */
using Legacy;
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels;
using UnityEngine;
using Zenject;

namespace LevelEditor.Windows.OpenSeasonLevel
{
	using LevelType = global::Legacy.LevelType;

	public class OpenSeasonLevelWindow : Window
	{
		[Inject]
		private readonly ILevelLoader _levelLoader;

		[Inject]
		private readonly History.HistoryManager _historyManager;
		
		[SerializeField]
		private IntField _seasonField;
		
		[SerializeField]
		private IntField _levelField;
		
		public OpenSeasonLevelWindow()
		{
			
		}
		
		public override void Initialize(WindowParams @params = null)
		{
			base.Initialize(@params);

			_seasonField.SetMinValue(1).SetMaxValue(62).SetValueWithoutCallback(1);
			_levelField.SetMinValue(1).SetMaxValue(20).SetValueWithoutCallback(1);
		}

		private void OnStartButtonClick()
		{
			// The fields are one-based (season 1..62, level 1..20), while the loader takes
			// zero-based indices, so season 1, level 1 loads (0, 0).
			StartLevel(_seasonField.GetValue() - 1, _levelField.GetValue() - 1, LevelType.Normal);
		}
		
		private void OnRandomButtonClick()
		{
			// Integer Random.Range excludes its maximum, giving 0..61 and 0..19, the same indices
			// the fields can produce.
			StartLevel(Random.Range(0, 62), Random.Range(0, 20), LevelType.Normal);
		}

		private void StartLevel(int season, int level, LevelType levelType)
		{
			_historyManager.ClearHistory();
			
			LevelManager.Level = new LevelModel();
			LevelManager.Level = _levelLoader.GetLevel(season, level, levelType);
			
			_historyManager.AddStep();

			Log.Info($"{season + 1} season, {level + 1} level loaded");

			OnCloseButtonClick();
		}
	}
}
