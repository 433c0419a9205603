/*
 * Creates and drives the tutorial for the current game level. Initialize registers the tutorial
 * event handlers, looks up a prefab for the level and, when one exists, instantiates it hidden
 * under the view's parent and sets IsTutorial; ShowNextStep and FinishCurrentStep then toggle that
 * object and forward to its Tutorial component. Dispose removes the handlers again.
 */
using System;
using System.Collections;
using DG.Tweening;
using Scenes;
using UnityEngine;
using Zenject;

namespace Game.Tutorials
{
    public class TutorialsController : ITutorialsController, IInitializable, IDisposable
    {
        private readonly TutorialsView _view;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly IInstantiator _instantiator;

        private Tutorial _tutorial;

        public TutorialsController(TutorialsView view, SceneParamsHolder sceneParamsHolder,
            IInstantiator instantiator)
        {
            _view = view;
            _sceneParamsHolder = sceneParamsHolder;
            _instantiator = instantiator;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.HandleTutorialFinished>();
            EventSubscriptions.Add<EventHandlers.FieldParentMovesHandler>();
            GameParams sceneParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
            // Normal levels use a running index across seasons, Level plus Season times
            // MAX_LEVEL_IN_SEASON; other level types use the season number alone.
            int levelNumber = sceneParams.LevelType == LevelType.Normal
                ? (sceneParams.Level + sceneParams.Season * Constants.MAX_LEVEL_IN_SEASON)
                : sceneParams.Season;
            GameObject prefab = _view.GetPrefab(sceneParams.LevelType, levelNumber);
            // No tutorial for this level: IsTutorial is not set here and _tutorial stays null, so
            // ShowNextStep and FinishCurrentStep must not be called.
            if (prefab == null)
            {
                return;
            }
            IsTutorial = true;
            // Zenject's instantiator creates the prefab so its components receive injection; it
            // starts inactive until the first step.
            var tutorialGo = _instantiator.InstantiatePrefab(prefab);
            tutorialGo.transform.parent = _view.TutorialsParent;
            tutorialGo.transform.localPosition = Vector3.zero;
            tutorialGo.SetActive(false);
            _tutorial = tutorialGo.GetComponent<Tutorial>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.HandleTutorialFinished>();
            EventSubscriptions.Remove<EventHandlers.FieldParentMovesHandler>();
        }

        public bool IsTutorial { get; set; }

        public void ShowTutorialPane()
        {
            // The view runs the coroutine because this controller is not a MonoBehaviour.
            _view.StartCoroutine(ShowTutorialPaneCoroutine());
        }

        public void ShowNextStep()
        {
            _tutorial.gameObject.SetActive(true);
            _tutorial.ShowNextStep();
        }

        public void FinishCurrentStep()
        {
            _tutorial.gameObject.SetActive(false);
            _tutorial.FinishCurrentStep();
        }

        public void FixParentPosition(Vector3 offset)
        {
            // Offsets add up across calls.
            _view.TutorialsParent.transform.localPosition += offset;
        }

        private IEnumerator ShowTutorialPaneCoroutine()
        {
            Sound.SoundPlayer.Play(Sound.SoundType.WindowIn);
            _view.TutorialPane.transform.DOLocalMoveY(_view.TutorialPaneYShow, 0.4f).SetEase(Ease.OutBack);
            // The slide-in tween does not block, so the pane stays up about 1.6 seconds after it
            // arrives before sliding out.
            yield return new WaitForSeconds(2);
            _view.TutorialPane.transform.DOLocalMoveY(_view.TutorialPaneYHide, 0.4f).SetEase(Ease.InBack);
        }
    }
}
