/// <summary>
/// Decides whether the player may act, based on the state of other controllers. IsControlAvailable
/// is true only when no items are moving or being destroyed, no mechanic is executing and no bonus
/// is in use. The task must also not be won, and the game controller must report the field as
/// initialized. If any one of these conditions fails, input is blocked.
/// </summary>
public class InputController
{
    private readonly IItemsMoveController _itemsMoveController;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly IMechanicsController _mechanicsController;
    private readonly IBonusesController _bonusesController;
    private readonly ITaskController _taskController;
    private readonly GameController _gameController;

    public InputController(IItemsMoveController itemsMoveController, IItemsDestroyController itemsDestroyController,
        IMechanicsController mechanicsController, IBonusesController bonusesController, ITaskController taskController, 
        GameController gameController)
    {
        _itemsMoveController = itemsMoveController;
        _itemsDestroyController = itemsDestroyController;
        _mechanicsController = mechanicsController;
        _bonusesController = bonusesController;
        _taskController = taskController;
        _gameController = gameController;
    }

    public bool IsControlAvailable
    {
        get
        {
            return !_itemsMoveController.IsMoving && !_itemsDestroyController.IsDestroying &&
                   !_mechanicsController.IsExecuting && !_bonusesController.IsBonusUsing &&
                   !_taskController.IsWin && _gameController.IsFieldInitialized;
        }
    }
}
