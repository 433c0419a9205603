/*
 * Tracks the level's goals while it is played. Initialize copies the level's targets into the
 * shared TaskModel, sets the move count and registers event handlers. After that, each item
 * reported through CheckTaskSignal is matched to a target, which is then decremented and animated
 * toward the task panel. _isWin is set once every target except Stars is at zero, but this class
 * never calls WinGame itself. WinGame and LoseGame turn the score into stars, record the result
 * with UserDataHolder.EndBattle and then raise the win event or open the defeat window. Dispose
 * must undo exactly what Initialize subscribed.
 */
using ColoredLevelTarget = LevelTarget;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics.Main;
using Claw;
using CrossPromo;
using DG.Tweening;
using Game.Damage.DataCollector;
using Game.Field;
using Game.Field.Signals;
using Game.Generation;
using Game.Generation.Events;
using Game.Moves;
using Game.Score;
using Game.Score.EventHandlers;
using Game.Task.EventHandlers;
using Game.Task.Events;
using GPG.Achievements;
using Scenes;
using Sound;
using UnityEngine;
using Windows;
using Windows.LevelDefeat;
using Zenject;

namespace Game.Task
{
    public class TaskController : ITaskController, IInitializable, System.IDisposable
    {
        private readonly TaskView _view;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly FieldGenerator _fieldGenerator;
        private readonly TaskPanel _taskPanel;
        private readonly TaskItemPool _taskItemFactory;
        private readonly IMovesController _movesController;
        private readonly IScoreController _scoreController;
        private readonly IWindowsController _windowsController;
        private readonly CrossPromoController _crossPromoController;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly IAchievementsHandler _achievementsHandler;
        
        private readonly TaskModel _taskModel;
        private readonly IFieldModel _fieldModel;
        private readonly FieldDataCollector _fieldDataCollector;
        private readonly CheckTaskSignal _checkTaskSignal;

        /// <summary>
        /// Assigned only in Initialize, so WinGame, LoseGame and OpenLevelDefeatWindow depend on
        /// Initialize having run.
        /// </summary>
        private GameParams _params;
        /// <summary>
        /// The level's own task data. Its Moves and the star thresholds Bronze, Silver and Gold are
        /// read from here, while live counts are kept on the cloned CurrentTargets.
        /// </summary>
        private TaskData _task;
        /// <summary>
        /// Only ever set to true, never cleared, so once every counted target reaches zero it stays
        /// true for the rest of the level.
        /// </summary>
        private bool _isWin;
        /// <summary>
        /// Stored before the defeat window opens, because OpenLevelDefeatWindow may run later as
        /// the cross-promo banner callback and reads the reason from here.
        /// </summary>
        private LevelLoseContext _levelDefeatCallReason;
        /// <summary>
        /// True when any current target is in unknown mode. In that mode collected items fly to
        /// _stoneEaterPosition instead of to their panel node.
        /// </summary>
        private bool _isStoneEaterMode;
        /// <summary>
        /// A world-space point, so it has to be recomputed whenever TaskParent moves.
        /// </summary>
        private Vector3 _stoneEaterPosition;

        public TaskController(TaskView view, SceneParamsHolder sceneParamsHolder, 
            FieldGenerator fieldGenerator, TaskPanel taskPanel, TaskItemPool taskItemFactory,
            IMovesController movesController, IScoreController scoreController, 
            IWindowsController windowsController, CrossPromoController crossPromoController, 
            IMainAnalyticsController mainAnalyticsController, IAchievementsHandler achievementsHandler,
            TaskModel taskModel, IFieldModel fieldModel, FieldDataCollector fieldDataCollector, CheckTaskSignal checkTaskSignal)
        {
            _view = view;
            _sceneParamsHolder = sceneParamsHolder;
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
            _checkTaskSignal = checkTaskSignal;
        }

        public void Initialize()
        {
            // Every item reported through the signal goes to CheckTasksForItem.
            _checkTaskSignal.Event += OnCheckTaskItem;
            
            EventSubscriptions.Add<AddPointToScoreEventHandler>();
            EventSubscriptions.Add<FieldParentMovesHandler>();
            EventSubscriptions.Add<CompleteStarsTarget>();
            EventSubscriptions.Add<CompleteScoreTarget>();
            EventSubscriptions.Add<SendStartAndEndGameAnalytics>();

            // These reads happen after the handlers are registered but before
            // TaskControllerInitialized is published.
            _params = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
            _task = _fieldGenerator.LevelData.Task;

            // The move limit comes straight from the level task.
            _movesController.InitializeMoves(_task.Moves);
            
            _taskModel.CurrentTargets = new List<LevelTarget>();
            // Clones are stored so that decrementing a current target leaves
            // LevelData.Task.Targets untouched. CalculateTargetProgress relies on those untouched
            // originals as the starting quantities, matched by index.
            _task.Targets.ForEach(c => _taskModel.CurrentTargets.Add(c.Clone()));

            // Must run after CurrentTargets is filled, because it checks the targets for unknown
            // mode.
            CalculateStoneEaterPosition();
            
            _view.TaskPanel.Initialize(CurrentTargets);
            
            // Published last, so listeners see populated targets and an initialized panel.
            EventPublisher.Publish(new TaskControllerInitialized());
        }

        public void Dispose()
        {
            // Unsubscribes the signal and the same five handler types that Initialize added, so a
            // disposed controller no longer reacts to items.
            _checkTaskSignal.Event -= OnCheckTaskItem;
            
            EventSubscriptions.Remove<AddPointToScoreEventHandler>();
            EventSubscriptions.Remove<FieldParentMovesHandler>();
            EventSubscriptions.Remove<CompleteStarsTarget>();
            EventSubscriptions.Remove<CompleteScoreTarget>();
            EventSubscriptions.Remove<SendStartAndEndGameAnalytics>();
        }

        public bool IsWin => _isWin;

        public List<LevelTarget> CurrentTargets => _taskModel.CurrentTargets;

        /// <summary>
        /// Filters by Type and then casts with as, so a matching target whose runtime class is not
        /// T is added as a null entry. If nothing matches, the result is an empty list.
        /// </summary>
        public List<T> GetCurrentTargetsOfType<T>(TaskType taskType) where T : LevelTarget
        {
            List<T> result = new List<T>();
            foreach (LevelTarget levelTarget in CurrentTargets)
                if (levelTarget.Type == taskType)
                    result.Add(levelTarget as T);
            
            return result;
        }

        /// <summary>
        /// Counts one item toward its goal. It returns without effect when no target matches, when
        /// the matched target is already at zero, or when the target is in unknown mode.
        /// GetTargetForItem returns only the first match, so when that target is at zero the item
        /// is not tried against later targets. Example: a target at 1 drops to 0, plays
        /// ItemComplete, publishes TaskCompleted, and sets _isWin if no other counted target is
        /// above zero.
        /// </summary>
        public void CheckTasksForItem(BaseItem item)
        {
            LevelTarget target = GetTargetForItem(item);
            if (target == null || target.Quantity == 0 || target.IsUnknownMode)
                return;
            
            target.Quantity--;
            // The flying copy is aimed at this target's panel node, or at the stone eater when in
            // unknown mode.
            AnimateTaskItem(item, _taskPanel.GetTaskNode(target));
            // The sound is chosen after the decrement, so it is the completion sound only for the
            // item that reaches zero.
            SoundPlayer.Play(target.Quantity == 0 ? SoundType.ItemComplete : SoundType.ItemCollect);
            if (target.Quantity == 0)
                EventPublisher.Publish(new TaskCompleted());
            if (IsAllTargetsCompleted())
                _isWin = true;
        }

        /// <summary>
        /// Forces the first target of this type to zero and marks its panel node complete. Unlike
        /// CheckTasksForItem, it plays no sound and publishes no TaskCompleted.
        /// </summary>
        public void CompleteTask(TaskType taskType)
        {
            LevelTarget target = CurrentTargets.FirstOrDefault(t => t.Type == taskType);
            if (target == null)
                return;
            target.Quantity = 0;
            _taskPanel.GetTaskNode(target).Complete();
            if (!_isWin && IsAllTargetsCompleted())
                _isWin = true;
        }

        /// <summary>
        /// Indexes past the end of CurrentTargets are ignored. The model and the panel are updated
        /// together, but _isWin is not re-evaluated here.
        /// </summary>
        public void SetTaskCount(int index, int value)
        {
            if (index > CurrentTargets.Count - 1)
                return;
            CurrentTargets[index].Quantity = value;
            _taskPanel.GetTaskNode(CurrentTargets[index]).SetCount(value);
        }

        public void FixParentPosition(Vector3 position)
        {
            // Offsets TaskParent by the given delta.
            _view.TaskParent.transform.localPosition += position;
            // _stoneEaterPosition comes from TaskParent.TransformPoint, so it is stale after the
            // parent moves unless recomputed here.
            CalculateStoneEaterPosition();
        }

        public void WinGame()
        {
            // On Metaworld levels, a score below the Gold threshold turns the win into a loss with
            // reason EndMoves, and no win is recorded.
            if (_params.LevelType == LevelType.Metaworld && _scoreController.Score < _task.Gold)
            {
                LoseGame(LevelLoseContext.EndMoves);
                return;
            }
            
            // Points starts at 1 but is overwritten with the real score below.
            LevelEndData levelEnd = new LevelEndData { IsWin = true, LevelType = _params.LevelType, Points = 1, Season = _params.Season, Level = _params.Level };

            // One star is awarded per threshold reached. Example: with Bronze 1000, Silver 2000,
            // Gold 3000 and a score of 2500, the first two checks pass and stars is 2.
            int stars = 0;

            if (_scoreController.Score >= _task.Bronze)
                stars++;
            if (_scoreController.Score >= _task.Silver)
                stars++;
            if (_scoreController.Score >= _task.Gold)
                stars++;

            levelEnd.Stars = stars;
            levelEnd.Points = _scoreController.Score;

            // The result returned by EndBattle is handed to the delayed UserWonLevel event.
            EndBattleResult endBattleResult = UserDataHolder.EndBattle(levelEnd);
            _achievementsHandler.UserWonLevel();

            // The coroutine runs on the view because this controller is not a MonoBehaviour, so
            // UserWonLevel is published half a second later.
            _view.StartCoroutine(ShowWinWindowAfterPause(endBattleResult));
        }

        public void LoseGame(LevelLoseContext context)
        {
            // Saved first, because OpenLevelDefeatWindow reads it either right away or later from
            // the banner callback.
            _levelDefeatCallReason = context;

            LevelEndData levelEnd = new LevelEndData { IsWin = false, LevelType = _params.LevelType, Points = 1, Season = _params.Season, Level = _params.Level };
            // A loss always records zero stars along with the current score.
            levelEnd.Stars = 0;
            levelEnd.Points = _scoreController.Score;

            UserDataHolder.EndBattle(levelEnd);
            
            // When ShowCachedBanner returns true, OpenLevelDefeatWindow is handed over as its
            // callback. When it returns false, the window opens immediately.
            if (!_crossPromoController.ShowCachedBanner(OpenLevelDefeatWindow, CrossPromoContext.AfterFirstLevel))
                OpenLevelDefeatWindow();

            // Published immediately, whichever path the defeat window takes.
            EventPublisher.Publish(new UserLostLevel(context));
        }

        /// <summary>
        /// Adds the value to the first target of this type, as given and with no clamping, and
        /// mirrors the change on its panel node. A missing type is ignored.
        /// </summary>
        public void AddTaskQuantity(TaskType taskType, int value)
        {
            LevelTarget target = _taskModel.CurrentTargets.FirstOrDefault(c => c.Type == taskType);
            if (target == null)
                return;

            target.Quantity += value;
            _taskPanel.GetTaskNode(target).IncreaseCount(value);
        }

        /// <summary>
        /// Returns false when no target has this type. With returnFalseIfComplete set, it returns
        /// true only while at least one target of the type still has a quantity above zero.
        /// </summary>
        public bool IsInTask(TaskType taskType, bool returnFalseIfComplete)
        {
            List<LevelTarget> targets = _taskModel.CurrentTargets.Where(target => target.Type == taskType).ToList();
            if (targets.Count == 0)
                return false;
            if (!returnFalseIfComplete)
                return true;

            bool isInTaskWithQuantity = targets.Any(target => target.Quantity > 0);
            return isInTaskWithQuantity;
        }

        /// <summary>
        /// Stars targets are skipped and every other target must be at zero or below. An empty
        /// target list counts as completed.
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
        /// Progress per current target, value between 0-1 (0 - completely new, 1 - complete)
        /// </summary>
        public float CalculateTargetProgress(int targetIndex)
        {
            // targetIndex must be valid in both lists. Both lists share an order because
            // CurrentTargets is built by cloning these targets in sequence.
            LevelTarget currentTarget = CurrentTargets[targetIndex];
            LevelTarget startingTarget = _fieldGenerator.LevelData.Task.Targets[targetIndex];
            int done = 0;
            // total starts at 1 so that types without a case, such as Stars and Treasure, return
            // 0.
            int total = 1;

            switch (currentTarget.Type)
            {
                case TaskType.Tile:
                case TaskType.Cats:
                case TaskType.Owl:
                case TaskType.Bug:
                case TaskType.Rune:
                case TaskType.Plate:
                case TaskType.DownItem:
                case TaskType.Bomb:
                case TaskType.Medallion:
                case TaskType.Clover:
                case TaskType.Parrot:
                case TaskType.Sphere:
                    // Example: a starting quantity of 10 with 4 left gives done 6, total 10 and
                    // progress 0.6.
                    done = startingTarget.Quantity - currentTarget.Quantity;
                    total = startingTarget.Quantity;
                    break;

                case TaskType.Totem:
                    List<Totem> totems = _fieldModel.GetAllBlockers<Totem>(ItemType.Totem);
                    
                    int hits = 0;
                    // Each totem on the field contributes 3 minus its Level. Example: totems at
                    // levels 1 and 2 give 2 + 1 = 3 hits. With a starting quantity of 1 the total
                    // is 12, so progress is 0.25.
                    totems.ForEach(t => hits += 3 - t.Level);
                    
                    done = hits;
                    total = 12 * startingTarget.Quantity;
                    break;

                case TaskType.Spirit:
                    ItemColor targetColor = (currentTarget as ColoredLevelTarget).Color;
                    
                    // Progress for spirits is measured in tiles collected against the summed
                    // OriginalMoves of the matching spirits.
                    int tilesCollected = _fieldDataCollector.GetCollectedTilesFromSpirits(targetColor);

                    int totalMoves = 0;
                    List<Spirit> spirits = _fieldModel.GetAllMainItems<Spirit>(ItemType.Spirit);

                    // A target with ItemColor.None counts spirits of every color.
                    if (targetColor != ItemColor.None)
                        spirits = spirits.Where(s => s.Color == targetColor).ToList();
                    
                    foreach (Spirit spirit in spirits)
                        totalMoves += spirit.OriginalMoves;
                    
                    // Spirits not yet on the field are estimated from the first spirit drop
                    // generator. Example: quantity 3, one spirit with 5 moves and SpiritMoves 4
                    // give 5 + 2 * 4 = 13.
                    if (spirits.Count < startingTarget.Quantity)
                    {
                        List<SpiritDropGenerator> generators = _fieldModel.GetAllDropGenerators<SpiritDropGenerator>(DropGeneratorType.Spirit);
                        if (generators.Count > 0)
                        {
                            int spiritMoves = generators[0].SpiritMoves;
                            int addSpirits = startingTarget.Quantity - spirits.Count;
                            totalMoves += addSpirits * spiritMoves;
                        }
                    }

                    done = tilesCollected;
                    total = totalMoves;
                    break;
                
                case TaskType.Sand:
                    done = _fieldDataCollector.DestroyedSandsCount;
                    // The total is destroyed plus remaining, so sand added later on the field
                    // lowers the fraction.
                    total = _fieldDataCollector.DestroyedSandsCount + _fieldModel.GetAllBlockers<Sand>(ItemType.Sand).Count;
                    break;
                
                case TaskType.Dragon:
                    done = _fieldDataCollector.DestroyedDragonElementsCount;
                    // Uses the same destroyed-plus-remaining total as Sand, applied to dragon
                    // elements.
                    total = _fieldDataCollector.DestroyedDragonElementsCount + _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon).Count;
                    break;
                
                case TaskType.Score:
                    // The score is not capped, so progress goes above 1 once the score passes the
                    // target quantity.
                    done = _scoreController.Score;
                    total = startingTarget.Quantity;
                    break;
            }
            
            // done is cast to float before the division, so a total of 0 yields NaN or infinity
            // instead of throwing, and the result is not clamped.
            float progress = (float)done / total;

            return progress;
        }

        /// <summary>
        /// The checkScore flag from the signal is not used here.
        /// </summary>
        private void OnCheckTaskItem(BaseItem item, bool checkScore)
        {
            CheckTasksForItem(item);
        }

        private void CalculateStoneEaterPosition()
        {
            // Recomputed every time it is called, so it follows the current unknown-mode state of
            // the targets.
            _isStoneEaterMode = _taskModel.CurrentTargets.Any(t => t.IsUnknownMode);
            if (_isStoneEaterMode)
            {
                var stoneEaters = _fieldModel.GetAllBlockers<StoneEater>(ItemType.StoneEater);
                // In unknown mode this indexes the first StoneEater blocker. It takes that
                // blocker's local field position, offsets it by (20, -65), and converts the result
                // to world space through TaskParent.
                _stoneEaterPosition = _view.TaskParent.TransformPoint(stoneEaters[0].Coords.GetLocalPosition().AddXY(20f, -65f));
            }
        }

        private void OpenLevelDefeatWindow()
        {
            // MetaworldV2 levels open their own defeat window, and every other level type opens
            // the generic one. Both receive the stored reason.
            if(_params.LevelType == LevelType.MetaworldV2)
                _windowsController.OpenWindow(WindowType.LevelDefeatMetaworldV2, new LevelDefeatWindowParams(_levelDefeatCallReason));
            else
                _windowsController.OpenWindow(WindowType.LevelDefeat, new LevelDefeatWindowParams(_levelDefeatCallReason));
        }

        private IEnumerator ShowWinWindowAfterPause(EndBattleResult result)
        {
            yield return new WaitForSeconds(0.5f);
            EventPublisher.Publish(new UserWonLevel(_params.Season, _params.Level, _params.LevelType, result));
        }
        
        /// <summary>
        /// Treasure items animate themselves toward the panel node. Every other item gets a pooled
        /// AnimatedTaskItem placed at the item's field position.
        /// </summary>
        private void AnimateTaskItem(BaseItem item, TaskPanelNode panelNode)
        {
            Treasure treasure = item as Treasure;
            if (treasure != null)
            {
                treasure.Fly(panelNode);
                return;
            }
            
            AnimatedTaskItem animatedTaskItem = _taskItemFactory.GetInstance();
            // The parent is set before localPosition, because item coordinates are local to
            // TaskParent.
            animatedTaskItem.transform.parent = _view.TaskParent;
            animatedTaskItem.transform.localPosition = item.Coords.GetLocalPosition();
            Vector3 end = _isStoneEaterMode ? _stoneEaterPosition : panelNode.transform.position;
            // OnTaskItemMoveFinished is passed as the completion callback, and it returns the
            // instance to the pool.
            animatedTaskItem.SetDataAndAnimate(end, panelNode, OnTaskItemMoveFinished, _isStoneEaterMode);
        }

        private void OnTaskItemMoveFinished(AnimatedTaskItem item)
        {
            _taskItemFactory.ReleaseInstance(item);
        }

        /// <summary>
        /// Scans the targets in list order and returns the first one whose type matches the item. A
        /// colored target with ItemColor.None accepts any color, a Cats target with CatType.Any
        /// accepts any cat, and a Medallion target with MedallionType.Any accepts any medallion.
        /// Stars and Score never match. An unhandled type logs an error and the scan continues, and
        /// null is returned when nothing matches.
        /// </summary>
        private LevelTarget GetTargetForItem(BaseItem item)
        {
            foreach (LevelTarget target in _taskModel.CurrentTargets)
            {
                switch (target.Type)
                {
                    case TaskType.Tile:
                        if (item.ItemType != ItemType.Tile) break;
                        IColorable colorable = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None ||
                            colorable.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    
                    case TaskType.Cats:
                        if (item.ItemType != ItemType.Cat) break;
                        CatLevelTarget catTarget = target as CatLevelTarget;
                        if (catTarget.CatType == CatType.Any || (item as Cat).CatData.CatType == catTarget.CatType)
                            return target;
                        break;
                    
                    case TaskType.Plate:
                        if (item.ItemType == ItemType.Plate)
                            return target;
                        break;
                    
                    case TaskType.Owl:
                        if (item.ItemType != ItemType.Owl) break;
                        colorable = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None ||
                            colorable.Color == (target as ColoredLevelTarget).Color)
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
                        if (item.ItemType != ItemType.Bomb) break;
                        colorable = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None ||
                            colorable.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    
                    case TaskType.Spirit:
                        if (item.ItemType != ItemType.Spirit) break;
                        colorable = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None ||
                            colorable.Color == (target as ColoredLevelTarget).Color)
                            return target;
                        break;
                    
                    case TaskType.Medallion:
                        if (item.ItemType != ItemType.Medallion) break;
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
                        if (item.ItemType != ItemType.Parrot) break;
                        colorable = item.GetColorableProperty();
                        if ((target as ColoredLevelTarget).Color == ItemColor.None ||
                            colorable.Color == (target as ColoredLevelTarget).Color)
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
                        break;
                    
                    case TaskType.Score:
                        break;

                    default:
                        Debug.LogError($"No implementation for {target.Type}");
                        break;
                }
            }

            return null;
        }
    }
}
