/*
 * Creates and sets up the tutorial screen for levels whose tutorial has steps, and records in the
 * tutorials model whether a tutorial is running. ShowNextStep advances the screen; once the screen
 * reports that no steps are left, it clears that flag and destroys the screen.
 */
using Match3.Models.Seasons.Levels.Tutorials;
using Models.Roots.Players.Scenes.Match3;
using Scenes;
using Scenes.Match3.Tutorials.Screens;
using UnityEngine;
using Utils;
using Zenject;

namespace Match3.Tutorials
{
    public class TutorialsManager : IInitializable
    {
        private readonly TutorialScreenFactory _tutorialScreenFactory;
        private readonly TutorialsModel _tutorialsModel;
        private TutorialScreen _tutorialScreen;
        private Match3Params _match3Params;
        private int _currentStep;

        public TutorialsManager(TutorialScreenFactory tutorialScreenFactory,
            TutorialsModel tutorialsModel
        )
        {
            _tutorialScreenFactory = tutorialScreenFactory;
            _tutorialsModel = tutorialsModel;
        }

        public void Initialize()
        {
            _match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            _tutorialsModel.IsTutorialAvailable = (_match3Params.LevelModel.Tutorial.Steps.Count != 0);
            // With no steps, no screen is created, so ShowNextStep must only be called while
            // IsTutorialAvailable is true.
            if (!_tutorialsModel.IsTutorialAvailable) { return; }
            _tutorialScreen = _tutorialScreenFactory.Create();
            // The screen is placed under the tagged parent object and left inactive until a step
            // is shown.
            _tutorialScreen.transform
                .UnderTransform(TaggedObjects.GetObjectWithId("TutorialScreenParent").transform)
                .ToLocalZero()
                .ToOneScale()
                .gameObject.SetActive(false);

            _tutorialScreen.Setup(_match3Params.LevelModel.Tutorial); 
        }

        
        public void ShowNextStep()
        {
            var res = _tutorialScreen.ShowNextStep();
            if (!res)
            {
                _tutorialsModel.IsTutorialAvailable = false;
                _tutorialScreen.Destroy();
            }
        }
    }
}
