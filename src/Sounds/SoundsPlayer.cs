/*
 * Scene-wide player that other code reaches through static methods. Initialize stores the instance
 * and AudioSource, indexes the configured sounds by SoundId and applies the saved sound option.
 * Play does nothing while sound is off, and it blocks a NonStackable sound from replaying for
 * about 0.2 seconds. Sounds flagged MuteMusic also mute MusicPlayer for the clip's length. Every
 * static call needs Initialize to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using Models.Roots.Players.Options;
using Sounds.Signals;
using UniRx;
using Utils;
using Music;
using UnityEngine;
using Zenject;

namespace Sounds
{
	public class SoundsPlayer : MonoBeh
	{
		/// <summary>
		/// These are static, so entries outlive any instance. Add throws if a SoundId is already
		/// present, from a duplicate config entry or a second Initialize.
		/// </summary>
		private static readonly Dictionary<int, SoundInfo> _sounds = new Dictionary<int, SoundInfo>();
		/// <summary>
		/// Holds ids of NonStackable sounds played within roughly the last 0.2 seconds;
		/// CoWaitForStacks removes each one.
		/// </summary>
		private static readonly List<int> _alreadyPlayedStackableSounds = new List<int>();

		private static AudioSource _audioSource;
		private static SoundsPlayer _instance;

		[Inject] private SoundsConfig _soundsConfig;
		[Inject] private OptionsModel _optionsModel;
		[Inject] private SoundHasBeenSwitched _soundHasBeenSwitched;

		protected override void Initialize()
		{
			_instance = this;
			
			_audioSource = GetComponent<AudioSource>();

			foreach (var soundInfo in _soundsConfig.Sounds)
			{
				_sounds.Add((int) soundInfo.SoundId, soundInfo);
			}
			
			// needToSave is false, so applying the loaded value does not mark the options dirty,
			// but the signal still fires.
			SwitchSound(_optionsModel.Sound, false);
		}

		public static void Play(SoundId soundId)
		{
			if (!_instance._optionsModel.Sound)
			{
				return;
			}
			
			// A SoundId missing from the config throws KeyNotFoundException.
			var soundInfo = _sounds[(int) soundId];
			if (soundInfo.SoundPlayingMode == SoundPlayingMode.NonStackable)
			{
				// A repeat of the same id within the pause is dropped; other ids still play.
				if (_alreadyPlayedStackableSounds.Contains((int) soundId))
				{
					return;
				}

				PlayOneShot(soundInfo.AudioClip, soundInfo.MuteMusic);
				
				_alreadyPlayedStackableSounds.Add((int) soundId);
				
				MainThreadDispatcher.StartUpdateMicroCoroutine(CoWaitForStacks(soundId));	
			}
			else
			{
				PlayOneShot(soundInfo.AudioClip, soundInfo.MuteMusic);
			}
		}

		public static void PlayRandom(List<SoundId> soundTypes)
		{
			// The int overload excludes the upper bound, so with 3 ids the index is 0 to 2. An
			// empty list gives 0, and indexing then throws.
			var index = Random.Range(0, soundTypes.Count);
			Play(soundTypes[index]);
		}

		public static void SwitchSound(bool value, bool needToSave = true)
		{
			_instance._optionsModel.Sound = value;

			if (needToSave)
			{
				_instance._optionsModel.SetDirty();	
			}
			
			_instance._soundHasBeenSwitched.Fire(_instance._optionsModel.Sound);
		}

		private static void PlayOneShot(AudioClip clip, bool muteMusic)
		{
			if (muteMusic)
			{
				MusicPlayer.Mute(clip.length);
			}
			
			_audioSource.PlayOneShot(clip);
		}
		
		private static IEnumerator CoWaitForStacks(SoundId soundId)
		{
			const float pause = 0.2f;
			var timer = pause;
			
			// The timer starts at 0.2 and drops by each frame's time. At 60 fps it goes below zero
			// after about 13 frames, and then the id is released.
			while (timer >= 0f)
			{
				yield return null;
				timer -= Time.deltaTime;
			}
			
			_alreadyPlayedStackableSounds.Remove((int) soundId);
		}
	}
}
