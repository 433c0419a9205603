/*
 * Plays sound effects through the SoundView's AudioSource using static methods. Initialize must
 * run first: it stores the instance and builds a lookup from sound type to audio settings. Play
 * does nothing while sound is off. A Stackable sound is blocked from replaying for 0.2 seconds
 * through a static list, which a coroutine on the view clears. A clip flagged MuteMusic mutes
 * MusicPlayer for the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using Music;
using UnityEngine;
using Zenject;

namespace Sound
{
    public class SoundPlayer : IInitializable
    {
        private static SoundPlayer _instance;
        /// <summary>
        /// These fields are static, so calling Play before Initialize fails. Dictionary.Add throws
        /// if the view lists a sound type twice or Initialize runs a second time.
        /// </summary>
        private static Dictionary<int, SoundView.SoundData.AudioData> _sounds = new Dictionary<int, SoundView.SoundData.AudioData>();
        private static List<int> _alreadyPlayedStackableSounds = new List<int>();
        
        private readonly SoundView _view;

        public SoundPlayer(SoundView view)
        {
            _view = view;
        }
        
        public void Initialize()
        {
            _instance = this;

            EventSubscriptions.Add<EventHandlers.SwitchSound>();

            foreach (SoundView.SoundData soundData in _view.SoundsData)
            {
                _sounds.Add((int)soundData.SoundType, soundData.Audio);
            }
        }

        public static void Play(SoundType soundType)
        {
            if (!UserDataHolder.Options.Sound)
            {
                return;
            }
            
            // The indexer throws KeyNotFoundException for a sound type that has no entry in the
            // view.
            SoundView.SoundData.AudioData AudioData = _sounds[(int)soundType];

            if (AudioData.SoundPlayType == SoundPlayType.Stackable)
            {
                if (_alreadyPlayedStackableSounds.Contains(((int)soundType)))
                {
                    return;
                }

                PlayOneShot(AudioData.AudioClip, AudioData.MuteMusic);
                
                // The type is marked after playing and unmarked 0.2 seconds later, so two calls
                // 0.1 seconds apart play the clip once.
                _alreadyPlayedStackableSounds.Add((int)soundType);

                // SoundPlayer is not a MonoBehaviour, so the coroutine runs on the view through
                // the stored instance.
                _instance._view.StartCoroutine(DelayForStacksCoroutine(soundType));
            }
            else
            {
                PlayOneShot(AudioData.AudioClip, AudioData.MuteMusic);
            }
        }

        public static void PlayRandom(List<SoundType> soundTypes)
        {
            // The integer overload's upper bound is exclusive, which gives an index from 0 to
            // Count-1. An empty list yields 0, and indexing it then throws.
            var randIndex = Random.Range(0, soundTypes.Count);
            
            Play(soundTypes[randIndex]);
        }

        private static void PlayOneShot(AudioClip clip, bool muteMusic)
        {
            if (muteMusic)
            {
                MusicPlayer.Mute(clip.length);
            }
            
            _instance._view.AudioSource.PlayOneShot(clip);
        }

        private static IEnumerator DelayForStacksCoroutine(SoundType soundType)
        {
            yield return new WaitForSeconds(0.2f);
            _alreadyPlayedStackableSounds.Remove((int)soundType);
        }
    }
}
