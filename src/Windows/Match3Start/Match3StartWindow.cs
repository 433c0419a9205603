/*
 * Builds the pre-level window for a classic level and starts that level when Play is pressed.
 * Setup resolves the level model from the level info passed in the window params. It then fills
 * the progress, tasks and best-scores panels, sets a title that differs for hard levels, and skins
 * the header. The model is stored in a field so the Play handler starts the game with the same
 * instance. Setup must run before any click, and Teardown removes the Play subscription that Setup
 * added.
 */
using System.Collections.Generic;
using Match3;
using Match3.Models.Seasons.Levels;
using Match3.Models.Seasons.Levels.Tasks;
using Match3.SeasonsLoading;
using Match3.Tasks;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Match3Starting;
using Scenes.Modules.TasksPanels;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Utils.Factories;
using Utils.Layers;
using Windows.Modules.BestScoresPanels;
using Windows.Modules.Progress;
using Zenject;

namespace Windows.Match3Start
{
    using LevelTask = Match3.Models.Seasons.Levels.Tasks.LevelTask;
    public class Match3StartWindow : ParameterizedWindow<Match3StartWindowParams>
    {
        [Inject] private readonly LevelsGetter _levelsGetter;
        [Inject] private readonly Match3Starter _match3Starter;

        [SerializeField] private ProgressPanel _progressPanel;

        [SerializeField] private tk2dUIItem _playButtonUiItem;

        [SerializeField] private Transform _tasksPanelParentTransform;

        [SerializeField] private TextMeshPro _windowTitleTextMesh;

        [SerializeField] private MonoFactory _tasksPanelsFactory;
        [SerializeField] private BestScoresPanel _bestScoresPanel;
        [SerializeField] private SkinnedHeader _skinnedHeader;

        private TasksPanel _tasksPanel;

        private LevelModel _levelModel;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            _playButtonUiItem.OnClick += OnPlayButtonClick;

            // Stored once here so OnPlayButtonClick passes this same model to the starter instead
            // of fetching the level again.
            _levelModel = _levelsGetter.GetLevel(_params.LevelInfo);
            _progressPanel.Setup(_params.LevelInfo);
            _tasksPanel = _tasksPanelsFactory.Create<TasksPanel>();
            // The panel is spawned at runtime, so it has to be parented under the slot, moved to
            // local zero and set to scale one before it lines up with the window.
            _tasksPanel.transform.UnderTransform(_tasksPanelParentTransform).ToLocalZero().ToOneScale();
            _tasksPanel.Setup(CreateMatch3Tasks(_levelModel.Tasks.LevelTasks), TaskPanelType.Count);
            // The spawned panel and all its children are moved to the Windows layer, the same
            // layer used for the rest of this window.
            _tasksPanel.gameObject.SetLayerRecursively(LayerId.Windows);
            _bestScoresPanel.Setup(_params.LevelInfo);

            bool isHard = _levelModel.IsHard;

            // Hard levels use a separate title string and, further down, the hard header skin,
            // both keyed off the same flag.
            LocalizationStringId titleLocalizationId = isHard
                ? LocalizationStringId.LevelStartWindowTitleDifficult
                : LocalizationStringId.LevelStartWindowTitle;


            // ThroughLevelNumber is offset by one for display, so a value of 0 shows as level 1.
            _windowTitleTextMesh.text = string.Format(Localizations.Localization.GetString(titleLocalizationId),
                _params.LevelInfo.ThroughLevelNumber + 1);

            _skinnedHeader.SetSkin(isHard);
        }

        public override void Teardown()
        {
            base.Teardown();
            _playButtonUiItem.OnClick -= OnPlayButtonClick;
        }

        private void OnPlayButtonClick()
        {
            // The match is started only after the close completes, not as soon as the button is
            // pressed.
            CloseThisWindow().Then(() =>
            {
                _match3Starter.StartMatch3(Match3Origin.Classic, _params.LevelInfo, _levelModel);
            });
        }

        /// <summary>
        /// Wraps each LevelTask in a CurrentTask in the same order; an empty task list gives an
        /// empty panel list.
        /// </summary>
        private static List<CurrentTask> CreateMatch3Tasks(List<LevelTask> tasks)
        {
            List<CurrentTask> match3Tasks = new List<CurrentTask>();
            tasks.ForEach(task =>
            {
                match3Tasks.Add(new CurrentTask(task));
            });

            return match3Tasks;
        }
    }
}
