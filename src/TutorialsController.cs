/*
 * Sets up the scene's tutorial and drives it. Initialize derives a tutorial number from the level
 * parameters, looks up a prefab and instantiates it inactive under the tutorials parent.
 * ShowNextStep and FinishCurrentStep toggle that object and forward to the Tutorial component,
 * which needs IsTutorial to be true first. ShowTutorialPaneCoroutine slides a pane in, waits and
 * slides it out.
 */
using System.Collections;
using System;
using UnityEngine;
using Zenject;
using DG.Tweening;

public class TutorialsController : IDisposable, ITutorialsController, IInitializable
{
    private readonly TutorialsView _view;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IInstantiator _instantiator;

    private Tutorial _tutorial;

    public bool IsTutorial { get; set; }

    public TutorialsController(TutorialsView view, SceneParamsRepository sceneParamsRepository, IInstantiator instantiator)
    {
        _view = view;
        _sceneParamsRepository = sceneParamsRepository;
        _instantiator = instantiator;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.HandleTutorialFinished>();
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.HintItemsHandler>();
        var param = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        // Normal levels are numbered level + season × 20, so season 1 level 5 gives 25. Other
        // level types use the season number alone.
        int tutorialNumber = param.LevelType == LevelType.Normal ? param.Level + param.Season * 20 : param.Season;
        var prefab = _view.GetPrefab(param.LevelType, tutorialNumber);

        // Without a prefab, IsTutorial stays false and _tutorial stays null, so the step methods
        // below would throw.
        if (prefab == null)
            return;

        IsTutorial = true;

        var tutorialObject = _instantiator.InstantiatePrefab(prefab);

        tutorialObject.transform.parent = _view.TutorialsParent;
        tutorialObject.transform.localPosition = Vector3.zero;
        // Kept inactive until ShowNextStep enables it.
        tutorialObject.SetActive(false);

        _tutorial = tutorialObject.GetComponent<Tutorial>();
    }
    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.HandleTutorialFinished>();
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.HintItemsHandler>();
    }

    public void ShowTutorialPane()
    {
        _view.StartCoroutine(ShowTutorialPaneCoroutine());
    }

    public void ShowNextStep()
    {
        _tutorial.gameObject.SetActive(true);
        _tutorial.ShowNextStep();
    }

    public void FinishCurrentStep()
    {
        // The root is hidden before the step's own FinishStep runs.
        _tutorial.gameObject.SetActive(false);
        _tutorial.FinishCurrentStep();
    }

    public void FixParentPosition(Vector3 offset)
    {
        _view.TutorialsParent.transform.localPosition += offset;
    }

    private IEnumerator ShowTutorialPaneCoroutine()
    {
        // DOTween moves run without blocking, so the 2 s wait counts from the start of the 0.4 s
        // show tween.
        _view.TutorialPane.transform.DOLocalMoveY(_view.TutorialPaneYShow, 0.4f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(2f);
        _view.TutorialPane.transform.DOLocalMoveY(_view.TutorialPaneYHide, 0.4f).SetEase(Ease.InBack);
    }
}
