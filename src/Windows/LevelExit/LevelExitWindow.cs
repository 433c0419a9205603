/*
 * A confirmation window shown during a level that asks whether to leave it. Initialize picks the
 * map or metaworld image and text from the game scene's level type, and logs the exit screen with
 * the current targets. Exit closes the window and loses the game with the Exit context, while
 * cancel only closes the window.
 */
using System;
using Analytics.Main;
using CrossPromo;
using Game;
using Game.Task;
using GameTime;
using Language;
using PopupWindows;
using Scenes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Windows.LevelExit
{
    public class LevelExitWindow : BaseWindow
    {
        [Inject] private CrossPromoController _crossPromoController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        [Inject] private ITaskController _taskController;
        [Inject] private SceneParamsHolder _sceneParamsHolder;
        
        [SerializeField] private GameObject _image;
        [SerializeField] private GameObject _metaworldImage;
        [SerializeField] private TextMeshController _message;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
            // Normal and PayWall count as map levels, and every other type gets the metaworld
            // picture and text.
            bool isMap = gameParams.LevelType == LevelType.Normal || gameParams.LevelType == LevelType.PayWall;
            _image.SetActive(isMap);
            _metaworldImage.SetActive(!isMap);
            _message.SetText(isMap ? LangElement.LevelExitWindowText : LangElement.LevelExitWindowMetaworldText);
            _mainAnalyticsController.SendExitLevelScreenEvent(_taskController.CurrentTargets);
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void ExitButtonClick()
        {
            _windowsController.CloseWindow(WindowType.LevelExit, true, false);
            // LevelLoseContext.Exit is the value the defeat windows turn into RestartAfterExit
            // rather than RestartAfterLose.
            _taskController.LoseGame(LevelDefeat.LevelLoseContext.Exit);
        }
        
        private void CancelButtonClick()
        {
            _windowsController.CloseWindow(WindowType.LevelExit, true, false);
        }
    }
}
