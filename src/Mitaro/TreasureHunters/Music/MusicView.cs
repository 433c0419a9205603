/*
 * Unity component that holds the music audio source and the scene-to-clip list, which
 * MusicController searches in order.
 */
using System;
using System.Collections.Generic;
using Scenes;
using UnityEngine;

namespace Music
{
    public class MusicView : MonoBehaviour
    {
        public AudioSource audioSource;
        public List<MusicData> musicData = new List<MusicData>();

        [Serializable]
        public class MusicData
        {
            public SceneId scene;
            public AudioClip audioClip;
        }
    }
}
