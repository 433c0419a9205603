/*
 * Tracks the level's goal targets during play and decides win or loss. Initialize registers the
 * task event handlers, copies the level's targets into the shared TaskModel, sets up moves and the
 * task panel, then announces readiness. Cleared or collected items come in through
 * CheckTasksForItem, which lowers the matching target's count, animates a pooled or treasure item
 * toward the panel and sets IsWin once every non-Stars target reaches zero. WinGame and LoseGame
 * record the result through UserDataHolder.EndBattle and lead to the win event or the defeat
 * window. Dispose removes the same handlers that Initialize added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Game.Score;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Task.Events;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.CrossPromo;
using Mitaro.TreasureHunters.Windows.LevelDefeat;
using Mitaro.TreasureHunters.Game.Moves;
using Mitaro.TreasureHunters.Game.Damage.DataCollector;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.GPG.Achievements;
using Mitaro.TreasureHunters.Game.Bonuses;

namespace Mitaro.TreasureHunters.Game.Task
{
    public class TaskController : ITaskController, IInitializable, System.IDisposable
    {
        /// <summary>
        /// Starts false and becomes true in CheckTasksForItem or CompleteTask once
        /// IsAllTargetsCompleted holds; nothing in this class sets it back to false.
        /// </summary>
        public bool IsWin { get { return _isWin; } }
        /// <summary>
        /// Reads the list held by the shared TaskModel, so a change made through either one is seen
        /// by the other.
        /// </summary>
        public List<LevelTarget> CurrentTargets { get { return _taskModel.CurrentTargets; } }

        /// <summary>
        /// Filters by the TaskType field rather than by class, so a target whose type matches but
        /// whose class is not T is added to the result as null.
        /// </summary>
        public List<T> GetCurrentTargetsOfType<T>(TaskType taskType) where T : LevelTarget
        {
            List<T> result = new List<T>();
            foreach (LevelTarget levelTarget in CurrentTargets)
            {
                if (levelTarget.Type == taskType)
                    result.Add(levelTarget as T);
            }

            return result;
        }

        private TaskView _view;
        private SceneParamsRepository _sceneParamsRepository;
        private GameParams _params;
        private FieldGenerator _fieldGenerator;
        private TaskPanel _taskPanel;
        /// <summary>
        /// The same object as the generator's LevelData.Task; its targets keep their starting
        /// quantities because only clones are counted down.
        /// </summary>
        private TaskData _task;
        private TaskItemPool _taskItemFactory;
        private IMovesController _movesController;
        private IScoreController _scoreController;
        private IWindowsController _windowsController;
        private CrossPromoController _crossPromoController;
        private IMainAnalyticsController _mainAnalyticsController;
        private IAchievementsHandler _achievementsHandler;
        private bool _isWin = false;
        private TaskModel _taskModel;
        private IFieldModel _fieldModel;
        private FieldDataCollector _fieldDataCollector;
        /// <summary>
        /// Kept until the defeat window opens, which can happen later through the cross-promo
        /// banner callback rather than inside LoseGame.
        /// </summary>
        private LevelLoseContext _levelDefeatCallReason;
        /// <summary>
        /// Both fields are filled by CalculateStoneEaterPosition; the mode is on when any current
        /// target is in unknown mode.
        /// </summary>
        private bool _isStoneEaterMode;
        private Vector3 _stoneEaterPosition;

        public TaskController(
            TaskView view,
            SceneParamsRepository sceneParamsRepository,
            FieldGenerator fieldGenerator,
            TaskPanel taskPanel,
            TaskItemPool taskItemFactory,
            IMovesController movesController,
            IScoreController scoreController,
            IWindowsController windowsController,
            CrossPromoController crossPromoController,
            IMainAnalyticsController mainAnalyticsController,
            IAchievementsHandler achievementsHandler,
            TaskModel taskModel,
            IFieldModel fieldModel,
            FieldDataCollector fieldDataCollector)
        {
            _view = view;
            _sceneParamsRepository = sceneParamsRepository;
            _fieldGenerator = fieldGenerator;
            _taskPanel = taskPanel;
            _taskItemFactory = taskItemFactory;
            _movesController = movesController;
            _scoreController = scoreController;
            _windowsController = windowsController;
            _crossPromoController = crossPromoController;
            _mainAnalyticsController = mainAnalyticsController;
            _achievementsHandler = achievementsHandler;
            _taskModel = taskModel;
            _fieldModel = fieldModel;
            _fieldDataCollector = fieldDataCollector;
        }

        public void Initialize()
        {
            // Handlers are registered before the targets are built, and Dispose removes exactly
            // these six.
            EventSubscriptions.Add<Game.Task.EventHandlers.CheckTaskHandler>();
            EventSubscriptions.Add<Game.Task.EventHandlers.AddPointToScoreEventHandler>();
            EventSubscriptions.Add<Game.Task.EventHandlers.FieldParentMovesHandler>();
            EventSubscriptions.Add<Game.Score.EventHandlers.CompleteStarsTarget>();
            EventSubscriptions.Add<Game.Score.EventHandlers.CompleteScoreTarget>();
            EventSubscriptions.Add<Game.Task.EventHandlers.SendStartAndEndGameAnalytics>();

            _params = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

            _task = _fieldGenerator.LevelData.Task;

            _movesController.InitializeMoves(_task.Moves);

            // Clone granded task
            _taskModel.CurrentTargets = new List<LevelTarget>();
            _task.Targets.ForEach(c => _taskModel.CurrentTargets.Add(c.Clone()));

            // Runs after the clones exist because it reads their IsUnknownMode flags.
            CalculateStoneEaterPosition();

            _view.TaskPanel.Initialize(CurrentTargets);
            // Published last, so listeners can read the targets and the panel state.
            EventPublisher.Publish(new TaskControllerInitialized());
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<Game.Task.EventHandlers.CheckTaskHandler>();
            EventSubscriptions.Remove<Game.Task.EventHandlers.AddPointToScoreEventHandler>();
            EventSubscriptions.Remove<Game.Task.EventHandlers.FieldParentMovesHandler>();
            EventSubscriptions.Remove<Game.Score.EventHandlers.CompleteStarsTarget>();
            EventSubscriptions.Remove<Game.Score.EventHandlers.CompleteScoreTarget>();
            EventSubscriptions.Remove<Game.Task.EventHandlers.SendStartAndEndGameAnalytics>();
        }

        public void CheckTasksForItem(BaseItem item)
        {
            LevelTarget target = GetTargetForItem(item);
            if (target == null)
                return;

            // A target that is already finished, or one shown in unknown mode, is neither counted
            // nor animated.
            if (target.Quantity == 0 || target.IsUnknownMode)
                return;

            // For example, a quantity of 1 drops to 0 here, so the complete sound plays,
            // TaskCompleted is published and the win check runs.
            target.Quantity--;
            AnimateTaskItem(item, _taskPanel.GetTaskNode(target));

            SoundController.Play(target.Quantity == 0 ? SoundType.TaskComplete : SoundType.TaskTick);
            if (target.Quantity == 0)
                EventPublisher.Publish(new TaskCompleted());

            if (IsAllTargetsCompleted())
                _isWin = true;
        }

        public void CompleteTask(TaskType taskType)
        {
            // Only the first target of this type in list order is completed. No sound or
            // TaskCompleted event is sent, unlike CheckTasksForItem.
            LevelTarget target = CurrentTargets.FirstOrDefault(t => t.Type == taskType);
            if (target == null)
                return;

            target.Quantity = 0;
            _taskPanel.GetTaskNode(target).Complete();

            if (!_isWin && IsAllTargetsCompleted())
                _isWin = true;
        }

        public void SetTaskCount(int index, int value)
        {
            // Indexes past the end are ignored. This does not re-check the win state.
            if (index > CurrentTargets.Count - 1)
                return;

            CurrentTargets[index].Quantity = value;
            _taskPanel.GetTaskNode(CurrentTargets[index]).SetCount(value);
        }

        public void FixParentPosition(Vector3 position)
        {
            // The offset is added to the current local position, so repeated moves add up; the
            // stone-eater point is then recomputed because it is cached in world space.
            _view.TaskParent.transform.localPosition += position;
            CalculateStoneEaterPosition();
        }

        public void WinGame()
        {
            // On a Metaworld level, finishing below the Gold score counts as a loss with the
            // EndMoves reason.
            if (_params.LevelType == LevelType.Metaworld
                && _scoreController.Score < _task.Gold)
            {
                LoseGame(LevelLoseContext.EndMoves);
                return;
            }

            // Points starts at 1 here but is replaced by the score further down.
            LevelEndData result = new LevelEndData()
            {
                IsWin = true,
                LevelType = _params.LevelType,
                Points = 1,
                Season = _params.Season,
                Level = _params.Level
            };

            // One star for each threshold reached; for example, with Bronze 100, Silver 200 and
            // Gold 300, a score of 250 gives 2.
            int stars = 0;
            if (_scoreController.Score >= _task.Bronze)
                stars++;
            if (_scoreController.Score >= _task.Silver)
                stars++;
            if (_scoreController.Score >= _task.Gold)
                stars++;
            result.Stars = stars;
            result.Points = _scoreController.Score;

            EndBattleResult endResult = UserDataHolder.EndBattle(result);
            _achievementsHandler.UserWonLevel();
            // The coroutine runs on the view's MonoBehaviour, so it stops if that object is
            // disabled or destroyed before the pause ends.
            _view.StartCoroutine(ShowWinWindowAfterPause(endResult));
        }

        public void LoseGame(LevelLoseContext context)
        {
            // Saved first, because OpenLevelDefeatWindow reads it whether it runs now or later as
            // the banner callback.
            _levelDefeatCallReason = context;

            LevelEndData result = new LevelEndData()
            {
                IsWin = false,
                LevelType = _params.LevelType,
                Points = 1,
                Season = _params.Season,
                Level = _params.Level
            };
            result.Stars = 0;
            result.Points = _scoreController.Score;

            UserDataHolder.EndBattle(result);

            // When the cached banner is shown, opening the defeat window is left to the callback
            // passed in; otherwise the window opens right away.
            if (!_crossPromoController.ShowCachedBanner(OpenLevelDefeatWindow, CrossPromoContext.AfterFirstLevel))
                OpenLevelDefeatWindow();

            // Published whatever happens with the banner.
            EventPublisher.Publish(new UserLostLevel(context));
        }

        public void AddTaskQuantity(TaskType taskType, int value)
        {
            // Only the first target of this type is raised, and the panel node adds the same
            // amount.
            LevelTarget target = _taskModel.CurrentTargets.FirstOrDefault(c => c.Type == taskType);
            if (target == null)
                return;

            target.Quantity += value;
            _taskPanel.GetTaskNode(target).IncreaseCount(value);
        }

        public bool IsInTask(TaskType taskType, bool returnFalseIfComplete)
        {
            List<LevelTarget> targets = _taskModel.CurrentTargets.Where(target => target.Type == taskType).ToList();

            if (targets.Count == 0)
                return false;

            // With the flag off, any target of this type counts, even one already at zero.
            if (returnFalseIfComplete == false)
                return true;

            bool result = targets.Any(target => target.Quantity > 0);

            return result;
        }

        /// <summary>
        /// Stars targets are skipped, and an empty target list counts as completed.
        /// </summary>
        public bool IsAllTargetsCompleted()
        {
            foreach (LevelTarget target in _taskModel.CurrentTargets)
            {
                if (target.Type == TaskType.Stars)
                    continue;

                if (target.Quantity > 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns how done a target is, where 1 means finished. maximumValue starts at 1, so types
        /// not listed below, such as Treasure and Stars, give 0.
        /// </summary>
        public float CalculateTargetProgress(int targetIndex)
        {
            LevelTarget currentTarget = CurrentTargets[targetIndex];
            LevelTarget firstTarget = _fieldGenerator.LevelData.Task.Targets[targetIndex];

            int currentValue = 0;
            int maximumValue = 1;

            switch (currentTarget.Type)
            {
                case TaskType.Bomb:
                case TaskType.Plate:
                case TaskType.Sphere:
                case TaskType.Tile:
                case TaskType.DownItem:
                case TaskType.Rune:
                case TaskType.Bug:
                case TaskType.Owl:
                case TaskType.Cats:
                case TaskType.Medallion:
                case TaskType.Clover:
                case TaskType.Parrot:
                    // Counted-down types: for example, a starting quantity of 10 with 4 left gives
                    // 6/10 = 0.6.
                    currentValue = firstTarget.Quantity - currentTarget.Quantity;
                    maximumValue = firstTarget.Quantity;
                    break;
                case TaskType.Totem:
                    List<Totem> totems = _fieldModel.GetAllBlockers<Totem>(ItemType.Totem);
                    int hits = 0;
                    // Each totem still on the field adds 3 minus its level. For example, totems at
                    // levels 1 and 3 give 2 + 0 = 2 hits, and with a quantity of 2 the progress is
                    // 2/24.
                    totems.ForEach(t => hits += (3 - t.Level));
                    currentValue = hits;
                    maximumValue = 12 * firstTarget.Quantity;
                    break;
                case TaskType.Spirit:
                    ItemColor targetColor = (currentTarget as ColoredLevelTarget).Color;
                    // The current value is the number of tiles collected from spirits of this
                    // color; ItemColor.None keeps spirits of every color.
                    currentValue = _fieldDataCollector.GetCollectedTilesFromSpirits(targetColor);

                    int spiritMoves = 0;
                    List<Spirit> spirits = _fieldModel.GetAllMainItems<Spirit>(ItemType.Spirit);
                    if (targetColor != ItemColor.None)
                        spirits = spirits.Where(s => s.Color == targetColor).ToList();

                    foreach (Spirit spirit in spirits)
                    {
                        spiritMoves += spirit.OriginalMoves;
                    }

                    // When fewer spirits are on the field than the target needs, the missing ones
                    // are counted at the first drop generator's SpiritMoves. For example, a
                    // quantity of 3, one spirit with OriginalMoves 5 and a generator value of 4
                    // give 5 + 2 × 4 = 13.
                    if (spirits.Count < firstTarget.Quantity)
                    {
                        List<SpiritDropGenerator> spiritDropGenerators = _fieldModel.GetAllDropGenerators<SpiritDropGenerator>(DropGeneratorType.Spirit);
                        if (spiritDropGenerators.Count > 0)
                        {
                            int generatorSpiritMoves = spiritDropGenerators[0].SpiritMoves;
                            int spiritsCount = firstTarget.Quantity - spirits.Count;
                            spiritMoves += spiritsCount * generatorSpiritMoves;
                        }
                    }
                    maximumValue = spiritMoves;
                    break;
                case TaskType.Sand:
                    currentValue = _fieldDataCollector.DestroyedSandsCount;
                    // Destroyed plus remaining gives the total, so progress is destroyed /
                    // (destroyed + remaining).
                    maximumValue = _fieldDataCollector.DestroyedSandsCount + _fieldModel.GetAllBlockers<Sand>(ItemType.Sand).Count;
                    break;
                case TaskType.Dragon:
                    currentValue = _fieldDataCollector.DestroyedDragonElementsCount;
                    maximumValue = _fieldDataCollector.DestroyedDragonElementsCount + _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon).Count;
                    break;
                case TaskType.Score:
                    // Score is divided by the target score, so this can go above 1.
                    currentValue = _scoreController.Score;
                    maximumValue = firstTarget.Quantity;
                    break;
            }

            // The cast makes this a float division, so the result is not cut to 0.
            float progress = (float)currentValue / maximumValue;
            return progress;
        }

        private void CalculateStoneEaterPosition()
        {
            // Any one target in unknown mode turns the mode on for all animated items.
            _isStoneEaterMode = _taskModel.CurrentTargets.Any(t => t.IsUnknownMode);
            if (_isStoneEaterMode)
            {
                // Reads the first StoneEater, so at least one must be on the field whenever a
                // target is in unknown mode. Its local cell position, offset by (20, -65), is
                // turned into a world point through TaskParent.
                List<StoneEater> stoneEaters = _fieldModel.GetAllBlockers<StoneEater>(ItemType.StoneEater);
                _stoneEaterPosition = _view.TaskParent.TransformPoint(stoneEaters[0].Coords.GetLocalPosition().AddXY(20f, -65f));
            }
        }

        private void OpenLevelDefeatWindow()
        {
            // MetaworldV2 levels get their own defeat window type; all other level types share the
            // default one.
            if (_params.LevelType == LevelType.MetaworldV2)
                _windowsController.OpenWindow(WindowType.LevelDefeatMetaworldV2, new LevelDefeatWindowParams(_levelDefeatCallReason));
            else
                _windowsController.OpenWindow(WindowType.LevelDefeat, new LevelDefeatWindowParams(_levelDefeatCallReason));
        }

        private IEnumerator ShowWinWindowAfterPause(EndBattleResult result)
        {
            yield return new WaitForSeconds(0.5f);

            EventPublisher.Publish(new UserWonLevel(_params.Season, _params.Level, _params.LevelType, result));
        }

        private void AnimateTaskItem(BaseItem item, TaskPanelNode panelNode)
        {
            Treasure treasure = item as Treasure;
            if (treasure != null)
            {
                treasure.Fly(panelNode);
                return;
            }

            AnimatedTaskItem animatedItem = _taskItemFactory.GetInstance();
            animatedItem.transform.parent = _view.TaskParent;
            animatedItem.transform.localPosition = item.Coords.GetLocalPosition();

            // In stone-eater mode, items from known targets also fly to the stone-eater point
            // instead of to their panel node.
            Vector3 targetPosition = _isStoneEaterMode ? _stoneEaterPosition : panelNode.transform.position;
            animatedItem.SetDataAndAnimate(targetPosition, panelNode, OnTaskItemMoveFinished, _isStoneEaterMode);
        }

        private void OnTaskItemMoveFinished(AnimatedTaskItem item)
        {
            // Returns the item to the pool it came from in AnimateTaskItem.
            _taskItemFactory.ReleaseInstance(item);
        }

        private LevelTarget GetTargetForItem(BaseItem item)
        {
            // Targets are checked in list order and the first match is returned. Whether a case
            // uses continue or break, the loop goes on to the next target. Colored targets with
            // ItemColor.None accept items of any color.
            foreach (LevelTarget target in _taskModel.CurrentTargets)
            {
                switch (target.Type)
                {
                    case TaskType.Tile:
                        if (item.ItemType != ItemType.Tile)
                            continue;

                        IColorable tile = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None || tile.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    case TaskType.Cats:
                        if (item.ItemType != ItemType.Cat)
                            continue;

                        CatLevelTarget catTarget = target as CatLevelTarget;
                        if (catTarget.CatType == CatType.Any || ((item as Cat).CatData.CatType == catTarget.CatType))
                            return target;
                        break;
                    case TaskType.Plate:
                        if (item.ItemType == ItemType.Plate)
                            return target;
                        break;
                    case TaskType.Owl:
                        if (item.ItemType != ItemType.Owl)
                            continue;

                        IColorable owl = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None || owl.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    case TaskType.DownItem:
                        if (item.ItemType == ItemType.DownItem)
                            return target;
                        break;
                    case TaskType.Totem:
                        if (item.ItemType == ItemType.Totem)
                            return target;
                        break;
                    case TaskType.Bug:
                        if (item.ItemType == ItemType.Bug)
                            return target;
                        break;
                    case TaskType.Rune:
                        if (item.ItemType == ItemType.Rune)
                            return target;
                        break;
                    case TaskType.Bomb:
                        if (item.ItemType != ItemType.Bomb)
                            continue;

                        IColorable bomb = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None || bomb.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    case TaskType.Spirit:
                        if (item.ItemType != ItemType.Spirit)
                            continue;

                        IColorable spirit = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None || spirit.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    case TaskType.Medallion:
                        if (item.ItemType != ItemType.Medallion)
                            continue;

                        MedallionLevelTarget medallionTarget = target as MedallionLevelTarget;
                        if (medallionTarget.MedallionType == MedallionType.Any ||
                            medallionTarget.MedallionType == (item as Medallion).MedallionType)
                            return target;
                        break;
                    case TaskType.Sand:
                        if (item.ItemType == ItemType.Sand)
                            return target;
                        break;
                    case TaskType.Treasure:
                        if (item.ItemType == ItemType.Treasure)
                            return target;
                        break;
                    case TaskType.Clover:
                        if (item.ItemType == ItemType.Clover)
                            return target;
                        break;
                    case TaskType.Parrot:
                        if (item.ItemType != ItemType.Parrot)
                            continue;

                        IColorable parrot = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None || parrot.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    case TaskType.Sphere:
                        if (item.ItemType == ItemType.Sphere)
                            return target;
                        break;
                    case TaskType.Dragon:
                        if (item.ItemType == ItemType.Dragon)
                            return target;
                        break;
                    case TaskType.Stars:
                    // Stars and Score targets never match an item, so they are only advanced
                    // elsewhere, for example through CompleteTask.
                    case TaskType.Score:
                        // Ignore
                        break;
                    default:
                        Debug.LogError("No implementation for " + target.Type);
                        break;
                }
            }

            return null;
        }
    }
}
