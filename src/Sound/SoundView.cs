/*
 * An inspector-filled component holding the AudioSource that SoundPlayer plays through, and a list
 * pairing each SoundType with its clip, music-mute flag and play type. SoundPlayer copies this
 * list into a dictionary during Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sound
{
    public class SoundView : MonoBehaviour
    {
        public AudioSource AudioSource;
        public List<SoundData> SoundsData = new List<SoundData>();
        
        [System.Serializable]
        public class SoundData
        {
            public SoundType SoundType;
            public AudioData Audio;

            [System.Serializable]
            public class AudioData
            {
                public AudioClip AudioClip;
                public bool MuteMusic;
                public SoundPlayType SoundPlayType;
            }
        }
    }
}
