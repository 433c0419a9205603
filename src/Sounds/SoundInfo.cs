/*
 * Serializable config entry linking a SoundId to its clip and a flag that mutes music. Its playing
 * mode defaults to NonStackable.
 */
using System;
using UnityEngine;

namespace Sounds
{
	[Serializable]
	public class SoundInfo
	{
		public SoundId SoundId;
		public AudioClip AudioClip;
		public bool MuteMusic;

		public SoundPlayingMode SoundPlayingMode = SoundPlayingMode.NonStackable;
	}
}
