/*
 * Tracks level goals during a match and ends the level. Initialize reads the scene parameters and
 * the generated level task, sets up the panel and move count, and keeps its own list of cloned
 * targets. CheckTasksForItem runs for each removed board item: it matches the item to a target,
 * decrements the count, animates a pooled marker to the panel and sets IsWin when every count
 * reaches zero. WinGame and LoseGame record the result through UserDataHolder. WinGame then
 * requests the win window after a short pause. LoseGame opens the defeat window, possibly after a
 * cross-promo banner, and publishes LevelIsLost.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Zenject;
using UnityEngine;
using DG.Tweening;

public class TaskController : IDisposable, ITaskController, IInitializable
{
    private readonly TaskView _view;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly FieldGenerator _fieldGenerator;
    private readonly TaskPanel _taskPanel;
    private readonly TaskItemPool _taskItemFactory;
    private readonly IMovesController _movesController;
    private readonly IScoreController _scoreController;
    private readonly IWindowsController _windowsController;
    private readonly CrossPromoController _crossPromoController;
    private readonly IAnalyticsController _analyticsController;
    private readonly IAchievementsHandler _achievementsHandler;

    private GameParams _params;
    private TaskData _task;
    /// <summary>
    /// Working copies of the level targets. Their Quantity values are decremented as items are
    /// collected and checked for the win condition.
    /// </summary>
    private List<LevelTarget> _currentTargets = new List<LevelTarget>();
    private bool _isWin;
    /// <summary>
    /// Stored by LoseGame so OpenLevelDefeatWindow can read it later, even when the window opens
    /// from a banner callback.
    /// </summary>
    private Windows.LevelDefeatCallReason _levelDefeatCallReason;

    public bool IsWin
    {
        get { return _isWin; }
    }

    public List<LevelTarget> CurrentTargets
    {
        get { return _currentTargets; }
    }

    public TaskController(TaskView view, SceneParamsRepository sceneParamsRepository, FieldGenerator fieldGenerator, TaskPanel taskPanel, TaskItemPool taskItemFactory, 
        IMovesController movesController, IScoreController scoreController, IWindowsController windowsController, CrossPromoController crossPromoController, 
        IAnalyticsController analyticsController, IAchievementsHandler achievementsHandler)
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
        _analyticsController = analyticsController;
        _achievementsHandler = achievementsHandler;
    }

    /// <summary>
    /// A life is taken and the attempt counted as soon as the level starts, before any outcome. The
    /// LevelIsLost handler registered here is removed in Dispose.
    /// </summary>
    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.LevelIsLostHandler>();
        UserDataHolder.DecreaseLives();
        UserDataHolder.MovesPurchasesCount = 0;
        _params = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        UserDataHolder.LastPlayedLevel = _params.Level;
        UserDataHolder.LastPlayedSeason = _params.Season;

        _task = _fieldGenerator.LevelData.Task;
        // The panel receives the task's own target list, while the counters below are kept on the
        // clones in _currentTargets.
        _view.TaskPanel.Initialize(_task.Targets);
        _movesController.InitializeMoves(_task.Moves);
        _task.Targets.ForEach(c => _currentTargets.Add(c.Clone()));

        // Analytics runs before IncreaseAttempts, so GetLevelAttempt sees the count stored before
        // this start. An attempt of 1 is reported as a new game.
        SendStartGameAnalytics();
        UserDataHolder.IncreaseAttempts();
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.LevelIsLostHandler>();
    }

    /// <summary>
    /// GetTargetForItem returns the first matching target in list order, even one already at 0. In
    /// that case the item is ignored rather than credited to a later matching target.
    /// </summary>
    public void CheckTasksForItem(BaseItem item)
    {
        var targetForItem = GetTargetForItem(item);
        if (targetForItem == null || targetForItem.Quantity == 0)
        {
            return;
        }
        targetForItem.Quantity--;
        AnimateTaskItem(item, _taskPanel.GetTaskNode(targetForItem));

        // The completion sound plays on the item that takes a target from 1 to 0. Earlier items
        // play the move sound.
        SoundController.Play(targetForItem.Quantity != 0 ? SoundType.Move : SoundType.TaskCompleted);

        if (CheckAllTasksComplete())
            _isWin = true;
    }

    public void FixParentPosition(Vector3 position)
    {
        _view.TaskParent.transform.localPosition += position;
    }

    /// <summary>
    /// Stars are counted by three separate threshold checks. For example, Score 1500 with Bronze
    /// 1000, Silver 2000 and Gold 3000 gives 1 star. Points starts at 1 and is then replaced by the
    /// score.
    /// </summary>
    public void WinGame()
    {
        var levelData = new LevelEndData()
        {
            IsWin = true,
            Type = _params.LevelType,
            Points = 1,
            Season = _params.Season,
            LevelNumber = _params.Level
        };

        int starsCount = 0;
        if (_scoreController.Score >= _task.Bronze)
            starsCount++;
        if (_scoreController.Score >= _task.Silver)
            starsCount++;
        if (_scoreController.Score >= _task.Gold)
            starsCount++;

        levelData.Stars = starsCount;
        levelData.Points = _scoreController.Score;

        var result = UserDataHolder.EndBattle(levelData);
        _achievementsHandler.UserWonLevel();
        // The coroutine runs on the view's MonoBehaviour, because this controller is a plain
        // class.
        _view.StartCoroutine(ShowWinWindowAfterPause(result));
    }

    public void LoseGame(Windows.LevelDefeatCallReason callReason)
    {
        _levelDefeatCallReason = callReason;

        var levelData = new LevelEndData()
        {
            IsWin = false,
            Type = _params.LevelType,
            Points = 1,
            Season = _params.Season,
            LevelNumber = _params.Level
        };

        levelData.Stars = 0;
        levelData.Points = _scoreController.Score;

        UserDataHolder.EndBattle(levelData);

        // If the banner is shown, OpenLevelDefeatWindow is handed over as its callback. Only when
        // ShowCachedBanner returns false is the window opened directly.
        if (!_crossPromoController.ShowCachedBanner(OpenLevelDefeatWindow, CrossPromoCallReason.AfterFirstLevel))
            OpenLevelDefeatWindow();

        EventPublisher.Publish<Events.GameEvents.LevelIsLost>(new Events.GameEvents.LevelIsLost());
    }

    private void SendStartGameAnalytics()
    {
        var attempt = UserDataHolder.GetLevelAttempt(_params.Season, _params.Level, _params.LevelType);
        if (attempt == 1 /* new game*/)
        {
            _analyticsController.SendNewGameEvent(_params.Season, CurrentTargets);
        }
        else
        {
            _analyticsController.SendReplayGameEvent(CurrentTargets);
        }
    }

    private void OpenLevelDefeatWindow()
    { 
        _windowsController.OpenWindow(WindowType.LevelDefeat, new Windows.LevelDefeatWindowParams(_levelDefeatCallReason));
    }

    /// <summary>
    /// Waits 0.5 s and then publishes WinWindowRequested carrying the EndBattle result, instead of
    /// opening the window itself.
    /// </summary>
    private IEnumerator ShowWinWindowAfterPause(EndBattleResult result)
    {
        yield return new WaitForSeconds(0.5f);

        EventPublisher.Publish<Events.GameEvents.WinWindowRequested>(new Events.GameEvents.WinWindowRequested(_params.Season, _params.Level, _params.LevelType, result));
    }

    /// <summary>
    /// Returns true for an empty target list, since no target has a positive count.
    /// </summary>
    private bool CheckAllTasksComplete()
    {
        foreach (var target in _currentTargets)
        {
            if (target.Quantity > 0)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Takes a marker from the pool and places it under TaskParent at the board item's local
    /// position. It flies to the panel node and returns to the pool in OnTaskItemMoveFinished.
    /// </summary>
    private void AnimateTaskItem(BaseItem item, TaskPanelNode panelNode)
    {
        var taskItem = _taskItemFactory.GetInstance();

        taskItem.transform.parent = _view.TaskParent;
        taskItem.transform.localPosition = item.Coords.GetLocalPosition();
        taskItem.SetDataAndAnimate(panelNode, OnTaskItemMoveFinished);
    }

    private void OnTaskItemMoveFinished(AnimatedTaskItem item)
    {
        _taskItemFactory.ReleaseInstance(item);
    }

    /// <summary>
    /// White in a target's Color works as a wildcard for tile, owl, bomb, spirit and parrot
    /// targets; Any does the same for cat and medallion subtypes. A target of unknown type logs an
    /// error, and the search moves on to the next target.
    /// </summary>
    private LevelTarget GetTargetForItem(BaseItem item)
    {
        foreach (var target in _currentTargets)
        {
            switch (target.Type)
            {
                case TaskType.Tile:
                    if (item.ItemType == ItemType.Tile)
                    {
                        var colorable = item.GetColorableProperty();
                        if (target.Color == ItemColor.White || colorable.Color == target.Color)
                            return target;
                    }
                    break;

                case TaskType.Cats:
                    if (item.ItemType == ItemType.Cat)
                    {
                        // Relies on Cats targets being CatLevelTarget instances and Cat-type items
                        // being Cat instances. A different runtime type makes the cast yield null
                        // here.
                        var c = target as CatLevelTarget;
                        if (c.CatType == CatType.Any || (item as Cat).CatData.CatType == c.CatType)
                            return target;
                    }
                    break;

                case TaskType.Plate:
                    if (item.ItemType == ItemType.Plate)
                        return target;
                    break;

                case TaskType.Owl:

                    if (item.ItemType == ItemType.Owl)
                    {
                        var colorable = item.GetColorableProperty();
                        if (target.Color == ItemColor.White || colorable.Color == target.Color)
                            return target;
                    }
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
                    if (item.ItemType == ItemType.Bomb)
                    {
                        var colorable = item.GetColorableProperty();
                        if (target.Color == ItemColor.White || colorable.Color == target.Color)
                            return target;
                    }
                    break;

                case TaskType.Spirit:
                    if (item.ItemType == ItemType.Spirit)
                    {
                        var colorable = item.GetColorableProperty();
                        if (target.Color == ItemColor.White || colorable.Color == target.Color)
                            return target;
                    }
                    break;

                case TaskType.Medallion:
                    if (item.ItemType == ItemType.Medallion)
                    {
                        // Relies on the same kind of pairing: MedallionLevelTarget for the target
                        // and Medallion for the item.
                        var m = target as MedallionLevelTarget;
                        if (m.MedallionType == MedallionType.Any || m.MedallionType == (item as Medallion).MedallionType)
                            return target;
                    }
                    break;

                case TaskType.Sand:
                    if (item.ItemType == ItemType.Sand)
                        return target;
                    break;
                case TaskType.Clover:
                    if (item.ItemType == ItemType.Clover)
                        return target;
                    break;
                case TaskType.Parrot:
                    if (item.ItemType == ItemType.Parrot)
                    {
                        var colorable = item.GetColorableProperty();
                        if (target.Color == ItemColor.White || colorable.Color == target.Color)
                            return target;
                    }
                    break;
                default:
                    Debug.LogError("No implementation for " + target.Type);
                    break;
            }
        }

        return null;
    }
}
