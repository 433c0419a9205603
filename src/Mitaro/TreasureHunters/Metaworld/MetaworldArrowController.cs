/*
 * Places the progress arrow on the metaworld map and can animate it forward to the newly opened
 * level. UpdateArrow, called by the map controller during setup, does one of three things: it
 * hides the arrow once level 5 is passed, sets the arrow on the opened level, or parks it one
 * level back and stores a move in _moveAction. The stored move runs only when a SceneInitialized
 * event reaches TryToMoveArrow, and this class keeps that handler subscribed for its lifetime.
 */
using System;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Map.Levels;
using Mitaro.TreasureHunters.Metaworld.Events;
using Mitaro.TreasureHunters.Metaworld.EventHandlers;
using Mitaro.TreasureHunters.Scenes;
using Zenject;

namespace Mitaro.TreasureHunters.Metaworld {
    using UnityEngine;
    using Events;

    public class MetaworldArrowController : IArrowController, IInitializable, IDisposable
    {
	    #region Fields

	    private readonly ILevelsController _levelsController;
	    private readonly SceneParamsRepository _sceneParamsRepository;
	    private readonly Arrow _arrow;
	    private readonly IMetaworldController _metaworldController;
	    
	    private Action _moveAction;
	    
	    #endregion
	    
	    public MetaworldArrowController(ILevelsController levelsController, SceneParamsRepository sceneParamsRepository, 
		    Arrow arrow, IMetaworldController metaworldController)
	    {
		    _levelsController = levelsController;
		    _sceneParamsRepository = sceneParamsRepository;
		    _arrow = arrow;
		    _metaworldController = metaworldController;
	    }
	    
	    #region IInitializable
	    
	    public void Initialize()
	    {
		    EventSubscriptions.Add<TryToMoveArrowWhenMapSceneInitialized>();
	    }
	    
	    #endregion

	    #region IDisposable

	    public void Dispose()
	    {
		    EventSubscriptions.Remove<TryToMoveArrowWhenMapSceneInitialized>();
	    }
	    
	    #endregion

	    #region IArrowController

	    public void UpdateArrow()
	    {
		    if (UserDataHolder.IsLevelPassed(0, 5, _metaworldController.GetLevelTypeForCurrentMetaworld()))
		    {
			    _arrow.gameObject.SetActive(false);
			    return;
		    }

		    var openedLevelData = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
		    var sceneParams = _sceneParamsRepository.GetParams<MetaworldMapParams>(_metaworldController.GetCurrentMetaworldSceneId());

		    _arrow.gameObject.SetActive(true);
		    
		    if (sceneParams.Mode.Equals(MetaworldEntryMode.None))
		    {
			    _arrow.SetToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel));
		    }
		    else
		    {
			    // For example, with OpenedLevel 3 the arrow is placed on level 2 now, and the
			    // stored move carries it to level 3 later.
			    _arrow.SetToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel - 1));
			    // Only MoveToNextLevelAndStart adds a callback, which publishes LevelClicked for
			    // the reached level after the move. That event then runs HandleLevelClick's normal
			    // start logic.
			    Action callback = sceneParams.Mode == MetaworldEntryMode.MoveToNextLevelAndStart ? OnArrowMoveComplete : (Action) null;
			    
			    _moveAction = () =>
			    {
				    _arrow.MoveToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel), callback);
			    };
			    
			    // Resetting the shared scene params makes a later UpdateArrow for the same scene
			    // place the arrow directly instead of preparing the move again.
			    sceneParams.Mode = MetaworldEntryMode.None;
		    }
	    }

	    public void TryToMoveArrow()
	    {
		    // Does nothing unless UpdateArrow has stored a move.
		    _moveAction?.Invoke();
	    }
	    
	    #endregion

	    private void OnArrowMoveComplete()
	    {
		    var openedLevelData = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
		    EventPublisher.Publish(new LevelClicked(openedLevelData.OpenedLevel));
	    }
    }
}
