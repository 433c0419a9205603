/*
 * Zenject entry point for the comic scene. On Initialize it signals that the scene is ready to
 * show and starts the comic player's coroutine on the player's own component. When playback ends,
 * it marks the comic as viewed in the model and loads the menu scene. Tick does nothing.
 */
using Utils.Extensions.Coroutines;
using Scenes;
using Scenes.Signals;
using UnityEngine;
using Models.Roots.Players.Other;
using Zenject;

namespace Comix
{
    public class ComixScene : IInitializable, ITickable
    {
        private readonly ComixModel _comixModel;
        private readonly ComixPlayer _comixPlayer;
        private readonly SceneReadyToShow _sceneReadyToShow;

        public ComixScene(
            ComixPlayer comixPlayer,
            ComixModel comixModel,
            SceneReadyToShow sceneReadyToShow)
        {
            _comixPlayer = comixPlayer;
            _sceneReadyToShow = sceneReadyToShow;
            _comixModel = comixModel;
        }
        
        public void Initialize()
        {
            _sceneReadyToShow.Fire();

            _comixPlayer.CoPlay(OnComixPlayingFinished).Execute(_comixPlayer);
        }

        public void Tick()
        {
        }

        private void OnComixPlayingFinished()
        {
            // The flag is set and the model marked dirty only on the first completion, so later
            // viewings leave the model untouched.
            if (!_comixModel.ComixWasViewed)
            {
                _comixModel.ComixWasViewed = true;
                _comixModel.SetDirty();
            }
            
            ScenesManager.LoadScene(SceneId.Menu);
        }
    }
}
