/*
 * Plays background music chosen by the current scene and follows the saved music option.
 * Initialize registers the controller with MusicPlayer, subscribes the toggle and scene-change
 * handlers, and applies the stored option. SwitchMusic saves the option, then either starts the
 * scene's clip or stops the source and clears it. Mute lowers the volume for a time through a
 * coroutine that runs on the view.
 */
using System.Collections;
using DG.Tweening;
using Music.EventHandlers;
using Scenes;
using UnityEngine;
using Zenject;

namespace Music
{
    public class MusicController : IMusicController, IInitializable
    {
        /// <summary>
        /// This is the volume restored after a mute. MuteCoroutine also passes it as the fade
        /// length, so changing it also changes the fade time of 0.3 seconds.
        /// </summary>
        private const float DEFAULT_VOLUME = 0.3f;

        private readonly MusicView _view;
        private readonly IScenesController _scenesController;

        private Coroutine _muteCoroutine;

        public MusicController(MusicView view, IScenesController scenesController)
        {
            _view = view;
            _scenesController = scenesController;
        }

        public void Initialize()
        {
            MusicPlayer.SetController(this);
            EventSubscriptions.Add<SwitchMusicEventHandler>();
            EventSubscriptions.Add<SceneChangedEventHandler>();
            // Passing the stored value writes it back and saves it, then starts or stops playback
            // to match it.
            SwitchMusic(UserDataHolder.Options.Music);
        }

        public void SwitchMusic(bool value)
        {
            UserDataHolder.Options.Music = value;
            UserDataHolder.SaveOptions();

            if (value)
            {
                UpdateAudioClip();
            }
            else
            {
                _view.audioSource.Stop();
                _view.audioSource.clip = null;
            }
        }

        public void SwitchMusic()
        {
            SwitchMusic(!UserDataHolder.Options.Music);
        }

        public void UpdateAudioClip()
        {
            if (!UserDataHolder.Options.Music) { return; }

            var newAudioClip = GetAudioClipForScene(_scenesController.CurrentScene);

            // The source is not restarted when the same clip is already assigned, so moving
            // between scenes that share a clip keeps it playing. When no entry matches, the clip
            // becomes null and Play is still called.
            if (_view.audioSource.clip != null && _view.audioSource.clip == newAudioClip) { return; }

            _view.audioSource.clip = newAudioClip;
            _view.audioSource.Play();
        }

        public void Mute(float duration)
        {
            if (!UserDataHolder.Options.Music) { return; }

            // Stopping the earlier coroutine makes a new Mute restart the timer. Without this, an
            // older coroutine could bring the volume back early.
            if (_muteCoroutine != null)
            {
                _view.StopCoroutine(_muteCoroutine);
            }

            _muteCoroutine = _view.StartCoroutine(MuteCoroutine(duration));
        }

        private IEnumerator MuteCoroutine(float duration)
        {
            // Fades the volume to 0.05 over 0.05 seconds, waits for duration seconds, then fades
            // back to DEFAULT_VOLUME.
            DOTween.To(() => _view.audioSource.volume, x => _view.audioSource.volume = x,
                0.05f, 0.05f);

            yield return new WaitForSeconds(duration);

            DOTween.To(() => _view.audioSource.volume, x => _view.audioSource.volume = x,
                DEFAULT_VOLUME, DEFAULT_VOLUME);
        }

        private AudioClip GetAudioClipForScene(SceneId scene)
        {
            // The first entry whose scene matches wins; the method returns null when no entry
            // matches.
            foreach (var musicData in _view.musicData)
            {
                if (musicData.scene == scene)
                {
                    return musicData.audioClip;
                }
            }
            return null;
        }
    }
}
