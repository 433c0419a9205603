/*
 * Answers whether the player may act now, by combining the busy and state flags of the controllers
 * it receives from the container.
 */
using Game.Bonuses;
using Game.Damage;
using Game.Game;
using Game.Mechanics;
using Game.Mixing;
using Game.Moving;
using Game.Task;

namespace Game
{
    public class InputController
    {
        private readonly IMovingController _movingController;
        private readonly IDamageController _damageController;
        private readonly IMechanicsController _mechanicsController;
        private readonly IGameBonusesController _gameBonusesController;
        private readonly ITaskController _taskController;
        private readonly GameController _gameController;
        private readonly IMixFieldController _mixFieldController;
        /// <summary>
        /// Taken by concrete class; the installer creates it from a prefab resource.
        /// </summary>
        private readonly StoneEaterController _stoneEaterController;

        public InputController(
            IMovingController movingController,
            IDamageController damageController,
            IMechanicsController mechanicsController,
            IGameBonusesController bonusesController,
            ITaskController taskController,
            GameController gameController,
            IMixFieldController mixFieldController,
            StoneEaterController stoneEaterController)
        {
            _movingController = movingController;
            _damageController = damageController;
            _mechanicsController = mechanicsController;
            _gameBonusesController = bonusesController;
            _taskController = taskController;
            _gameController = gameController;
            _mixFieldController = mixFieldController;
            _stoneEaterController = stoneEaterController;
        }

        public bool IsControlAvailable
        {
            get
            {
                // True only when all eight checks pass: nothing is moving, being destroyed,
                // executing mechanics, using a bonus, mixing or blocked by the stone eater, the
                // level is not won, and the field is initialized. One running move animation alone
                // is enough to return false.
                return !_movingController.IsMoving && !_damageController.IsDestroying && !_mechanicsController.IsExecuting && !_gameBonusesController.IsBonusUsing && !_taskController.IsWin && _gameController.IsFieldInitialized && !_mixFieldController.IsMixing && !_stoneEaterController.BlockUserActions;
            }
        }
    }
}
