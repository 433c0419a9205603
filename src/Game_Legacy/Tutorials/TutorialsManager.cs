/*
 * Connects the Match3 scene to the tutorial screen. Initialize subscribes the finish and
 * field-move handlers and loads the current level from the Match3 scene parameters. Only when that
 * level has tutorial steps does it set IsTutorial and pass the tutorial to TutorialScreen.
 * ShowNextStep and FinishCurrentStep forward to the screen, and Dispose removes the two
 * subscriptions that Initialize added.
 */
using System;
using System.Collections.Generic;
using Game_Legacy.Tutorials.Events;
using _Scenes.GameLoadScene.Scripts.Models;
using Match3.Models.Seasons.Levels;
using Scenes.Lobby.Scripts.ScreensManagement;
using UnityEngine;
using Zenject;
using Legacy;
using Scenes_Legacy;
using Game.Objects;
using Utils;
using Utils.Extensions;

namespace Game_Legacy.Tutorials
{
    public class TutorialsManager : ITutorialsManager, IInitializable, IDisposable
    {
        private readonly TutorialsView _view;
        private readonly ILevelLoader _levelLoader;

        private readonly TutorialScreen _tutorialScreen;

        public bool IsTutorial { get; set; }

        public TutorialsManager(
            TutorialsView view,
            ILevelLoader levelLoader,

            TutorialScreen tutorialScreen)
        {
            _view = view;
            _levelLoader = levelLoader;
            _tutorialScreen = tutorialScreen;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.HandleTutorialFinished>();
            EventSubscriptions.Add<EventHandlers.FieldParentMovesHandler>();

            var loadParams = SceneParamsHolder.GetParams<GameParams>(Scenes.SceneId.Match3);

            LevelModel model = _levelLoader.GetLevel(loadParams.Season, loadParams.Level, loadParams.LevelType);

            // A level without steps leaves IsTutorial false and the screen without a model, so
            // ShowNextStep should not be called for it.
            if (model.Tutorial.Steps.Count == 0)
            {
                return;
            }

            IsTutorial = true;

            _tutorialScreen.Initialize(model.Tutorial);
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.HandleTutorialFinished>();
            EventSubscriptions.Remove<EventHandlers.FieldParentMovesHandler>();
        }

        public void ShowNextStep()
        {
            _tutorialScreen.StartNextStep();
        }

        public void FinishCurrentStep()
        {
            _tutorialScreen.FinishStep();
        }

        /// <summary>
        /// The offset is added to the current local position, so repeated calls accumulate.
        /// </summary>
        public void FixParentPosition(Vector3 offset)
        {
            _view.TutorialsParent.transform.localPosition += offset;
        }
    }
}
