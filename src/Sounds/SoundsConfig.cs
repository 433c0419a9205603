/*
 * ScriptableObject asset holding the SoundInfo list that SoundsPlayer indexes by id.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Sounds
{
	public class SoundsConfig : ScriptableObject
	{
		public List<SoundInfo> Sounds = new List<SoundInfo>();
	}
}
