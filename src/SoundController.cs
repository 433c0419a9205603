/*
 * Plays one-shot sound effects through the scene's SoundView. Initialize stores the instance,
 * registers the SwitchSound subscription and maps each sound type to its clip and volume, so the
 * static Play needs it to have run first. Requests are dropped while the sound option is off or
 * while the same sound is still pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Sound;

//Управление звуком
public class SoundController : IInitializable
{
    static SoundController _instance;
    private readonly SoundView _view; 
    private static Dictionary<SoundType, SoundView.SoundData.AudioData> _sounds = new Dictionary<SoundType, SoundView.SoundData.AudioData>();
    private static List<SoundType> _requestedSounds = new List<SoundType>();
    
    public SoundController(SoundView view)
    {
        _view = view;
    }
    
    //Инициализация
    public void Initialize()
    {
        _instance = this;
        EventSubscriptions.Add<EventHandlers.SwitchSound>();

        foreach (var soundData in _view.SoundsData)
        {
            // The map is static and Add throws on a repeated key, so each SoundType may appear
            // once in the view's list.
            _sounds.Add(soundData.SoundType, soundData.Audio);
        }
    }

    //Запрос на проигрывание
    public static void Play(SoundType soundType)
    {
        if(!UserDataHolder.Options.Sound || _requestedSounds.Contains(soundType)) {return;}
        // The type stays listed until its coroutine plays it, so calls during the short wait
        // produce a single play.
        _requestedSounds.Add(soundType);
        _instance._view.StartCoroutine(PlayCoroutine(soundType));
    }

    private static IEnumerator PlayCoroutine(SoundType soundType)
    {
        yield return new WaitForSeconds(0.005f);
        var audioData = _sounds[soundType];
        _instance._view.AudioSource.PlayOneShot(audioData.AudioClip, audioData.VolumeScale);
        _requestedSounds.Remove(soundType);
    }
}
