// Stand-in for 2D Toolkit (tk2d): sprite animations. An animator plays a clip of its Library on the player loop:
// frame i shows from i/fps seconds (the frame's sprite is set on the animator's sprite when it has one); a Loop
// clip wraps around for ever, a Once/Single clip stops on its last frame after frames/fps seconds and then calls
// AnimationCompleted(animator, clip). Pause/Resume hold and continue the clock; Stop ends play without the
// callback. Play of the clip that is already playing goes on without restarting it.
// A clip name missing from the Library logs a warning and nothing plays. An animator whose Library was never set
// (the engine stand-in's placeholders) treats every name as a one-frame Once clip at 30 fps, so the game's
// "play, then continue on AnimationCompleted" flows complete a frame or two later.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        Once,
        Single
    }

    public string name = string.Empty;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public tk2dSpriteAnimationClip GetClipByName(string clipName)
    {
        return Array.Find(clips, c => c != null && c.name == clipName);
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public int DefaultClipId;

    private tk2dSpriteAnimation _library;
    private System.Collections.Generic.Dictionary<string, tk2dSpriteAnimationClip> _placeholderClips;
    private tk2dSpriteAnimationClip _clip;
    private float _clipFps;
    private float _time;
    private int _frame = -1;
    private bool _playing;
    private bool _paused;

    public tk2dSpriteAnimation Library
    {
        get { return _library; }
        set { _library = value; }
    }

    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return _clip; }
    }

    public tk2dSpriteAnimationClip DefaultClip
    {
        get
        {
            if (_library == null)
            {
                return GetClipByName(string.Empty);
            }
            return DefaultClipId >= 0 && DefaultClipId < _library.clips.Length ? _library.clips[DefaultClipId] : null;
        }
    }

    public float ClipFps
    {
        get { return _clipFps; }
        set { _clipFps = value; }
    }

    public bool Paused
    {
        get { return _paused; }
    }

    public tk2dBaseSprite Sprite
    {
        get { return GetComponent<tk2dBaseSprite>(); }
    }

    public bool IsPlaying(string clipName)
    {
        return _playing && _clip != null && _clip.name == clipName;
    }

    public tk2dSpriteAnimationClip GetClipByName(string clipName)
    {
        if (_library != null)
        {
            return _library.GetClipByName(clipName);
        }
        if (_placeholderClips == null)
        {
            _placeholderClips = new System.Collections.Generic.Dictionary<string, tk2dSpriteAnimationClip>();
        }
        tk2dSpriteAnimationClip clip;
        if (!_placeholderClips.TryGetValue(clipName ?? string.Empty, out clip))
        {
            clip = new tk2dSpriteAnimationClip
            {
                name = clipName ?? string.Empty,
                frames = new[] { new tk2dSpriteAnimationFrame() },
                wrapMode = tk2dSpriteAnimationClip.WrapMode.Once
            };
            _placeholderClips[clip.name] = clip;
        }
        return clip;
    }

    public void Play()
    {
        Play(_clip ?? DefaultClip);
    }

    public void Play(string clipName)
    {
        tk2dSpriteAnimationClip clip = GetClipByName(clipName);
        if (clip == null)
        {
            Debug.LogWarning("tk2dSpriteAnimator: no clip named '" + clipName + "' in " + name);
            return;
        }
        Play(clip);
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        if (clip == null)
        {
            return;
        }
        if (_playing && clip == _clip)
        {
            return;
        }
        _clip = clip;
        _clipFps = clip.fps;
        _time = 0f;
        _frame = -1;
        _playing = true;
        _paused = false;
        ShowFrame(0);
    }

    public void Stop()
    {
        _playing = false;
    }

    public void StopAndResetFrame()
    {
        Stop();
        _time = 0f;
        _frame = -1;
        ShowFrame(0);
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Resume()
    {
        _paused = false;
    }

    private void Update()
    {
        if (!_playing || _paused || _clip == null)
        {
            return;
        }
        _time += Time.deltaTime;
        int count = Math.Max(1, _clip.frames.Length);
        int frame = _clipFps > 0f ? (int) (_time * _clipFps) : 0;
        if (_clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
        {
            ShowFrame(frame % count);
            return;
        }
        if (frame < count)
        {
            ShowFrame(frame);
            return;
        }
        ShowFrame(count - 1);
        _playing = false;
        if (AnimationCompleted != null)
        {
            AnimationCompleted(this, _clip);
        }
    }

    private void ShowFrame(int frame)
    {
        if (_clip == null || frame == _frame)
        {
            return;
        }
        _frame = frame;
        if (frame < _clip.frames.Length)
        {
            tk2dSpriteAnimationFrame f = _clip.frames[frame];
            tk2dBaseSprite sprite = Sprite;
            if (f != null && f.spriteCollection != null && sprite != null)
            {
                sprite.SetSprite(f.spriteCollection, f.spriteId);
            }
        }
    }
}
