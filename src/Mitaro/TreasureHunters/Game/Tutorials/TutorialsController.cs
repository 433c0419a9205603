/*
 * Sets up the game scene's tutorial from the level chosen in the scene parameters. Initialize
 * registers the event handlers, works out a level number and asks the view for a matching prefab.
 * If a prefab exists, it instantiates the prefab inactive under the tutorials parent and sets
 * IsTutorial. ShowNextStep and FinishCurrentStep toggle that object and forward to the Tutorial
 * component. Dispose removes the handlers that Initialize added.
 */
using Coroutine = System.Collections.IEnumerator;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using Mitaro.TreasureHunters.Sound;
using Zenject;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Game.Tutorials.EventHandlers;

namespace Mitaro.TreasureHunters.Game.Tutorials
{
    public class TutorialsController : ITutorialsController, IInitializable, System.IDisposable
    {
        private readonly TutorialsView _view;
        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly IInstantiator _instantiator;
        private Tutorial _tutorial;

        public TutorialsController(TutorialsView view, SceneParamsRepository sceneParamsRepository,
            IInstantiator instantiator)
        {
            _view = view;
            _sceneParamsRepository = sceneParamsRepository;
            _instantiator = instantiator;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<HandleTutorialFinished>();
            EventSubscriptions.Add<FieldParentMovesHandler>();

            var @params = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

            // Normal levels are numbered across seasons in blocks of 20. Season 1, level 4 gives
            // 24. Other level types use the season alone.
            var levelNumber = @params.LevelType == LevelType.Normal
                ? @params.Level + @params.Season * 20
                : @params.Season;

            var prefab = _view.GetPrefab(@params.LevelType, levelNumber);

            // With no prefab, IsTutorial stays false and _tutorial stays null.
            if (prefab == null)
            {
                return;
            }

            IsTutorial = true;
            var tutorialObject = _instantiator.InstantiatePrefab(prefab);
            tutorialObject.transform.parent = _view.TutorialsParent;
            tutorialObject.transform.localPosition = Vector3.zero;
            // Created inactive. ShowNextStep activates the object before it starts a step.
            tutorialObject.SetActive(false);
            _tutorial = tutorialObject.GetComponent<Tutorial>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<HandleTutorialFinished>();
            EventSubscriptions.Remove<FieldParentMovesHandler>();
        }

        public bool IsTutorial { get; set; }

        public void ShowTutorialPane() { _view.StartCoroutine(ShowTutorialPaneCoroutine()); }

        public void ShowNextStep()
        {
            _tutorial.gameObject.SetActive(true);
            _tutorial.ShowNextStep();
        }

        public void FinishCurrentStep()
        {
            // Deactivates the tutorial object first, then lets the Tutorial finish its current
            // step.
            _tutorial.gameObject.SetActive(false);
            _tutorial.FinishCurrentStep();
        }

        /// <summary>
        /// Offsets add up, so repeated calls keep shifting the parent.
        /// </summary>
        public void FixParentPosition(Vector3 offset) { _view.TutorialsParent.transform.localPosition += offset; }

        /// <summary>
        /// Runs on the view, because the controller is not a MonoBehaviour. The pane slides in over
        /// 0.4 seconds, stays for 2 seconds, then slides out over 0.4 seconds.
        /// </summary>
        Coroutine ShowTutorialPaneCoroutine()
        {
            SoundController.Play(SoundType.WindowIn);
            _view.TutorialPane.transform.DOLocalMoveY(_view.TutorialPaneYShow, 0.4f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(2f);

            _view.TutorialPane.transform.DOLocalMoveY(_view.TutorialPaneYHide, 0.4f).SetEase(Ease.InBack);
        }
    }
}
