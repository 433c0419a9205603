/*
 * Confirmation window shown when leaving a level. Initialize reads the game scene's parameters:
 * Default and PayWall levels get the regular image and message, and every other level type gets
 * the metaworld variants. It then sends the exit-screen analytics event with the current targets
 * and plays the Default animation. Exit closes the window and reports a loss with the Exit
 * context; Cancel only closes it.
 */
namespace Mitaro.TreasureHunters.Windows.LevelExit
{
    using UnityEngine;
    using DG.Tweening;
    using Analytics.Main;
    using CrossPromo;
    using Game.Task;
    using Zenject;

    public class LevelExitWindow : BaseWindow
    {
        [Inject]
        private CrossPromoController _crossPromoController;

        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;

        [Inject]
        private ITaskController _taskController;

        [Inject]
        private Scenes.SceneParamsRepository _sceneParamsRepository;

        [SerializeField]
        private GameObject _image;

        [SerializeField]
        private GameObject _metaworldImage;

        [SerializeField]
        private TextMeshController _message;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            var gameParams = _sceneParamsRepository.GetParams<Game.GameParams>(Scenes.SceneId.Game);
            // Only Default and PayWall count as regular levels here; every other LevelType uses
            // the metaworld image and text.
            var isDefaultLevel = gameParams.LevelType == LevelType.Default || gameParams.LevelType == LevelType.PayWall;

            _image.SetActive(isDefaultLevel);
            _metaworldImage.SetActive(!isDefaultLevel);

            _message.SetText(isDefaultLevel ? LangElement.LevelFailWindowMessage : LangElement.LevelFailWindowMessageMetaworld);

            _mainAnalyticsController.SendExitLevelScreenEvent(_taskController.CurrentTargets);
            var animator = GetAnimator();

            animator.Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void ExitButtonClick()
        {
            // The window is closed before the loss is reported to the task controller.
            _windowsController.CloseWindow(WindowType.LevelExit, true, false);

            _taskController.LoseGame(LevelDefeat.LevelLoseContext.Exit);
        }

        private void CancelButtonClick()
        {
            _windowsController.CloseWindow(WindowType.LevelExit, true, false);
        }
    }
}
