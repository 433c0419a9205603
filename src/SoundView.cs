using System;
using System.Collections.Generic;
using UnityEngine;

//Отображаем звук
public class SoundView : MonoBehaviour
{
    //Ссылка на компонент AudioSource
    public AudioSource AudioSource;
    
    //Данные по звуку
    public List<SoundData> SoundsData = new List<SoundData>();

    //Данные по звуку
    [Serializable]
    public class SoundData
    {
        //Тип звука
        public SoundType SoundType;
        
        //Аудио
        public AudioData Audio;
    
        //Аудио клип со значением громкости
        [Serializable]
        public class AudioData
        {
            //Аудиоклип
            public AudioClip AudioClip;
            //Громкость
            public float VolumeScale = 1;
        }
    }
}
