// Stand-in for the Spine runtime (namespace Spine): the skeleton model and its animation state. Nothing is posed
// or drawn; the state really times its tracks: AnimationState.Update(delta) advances each track's entry, and a
// non-looping entry fires its Complete event (and the state's) once its animation's duration has elapsed. The
// skeleton data carries no animation timelines here, so every animation lasts DefaultDuration (1 s), as FindAnimation
// tells; looping entries never complete. Also declares the types that the Spine interfaces and enums in src/Spine refer to
// (AtlasPage, ExposedList<T>, Event).
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public const float DefaultDuration = 1f;

        public string Name;

        internal float AnimationDuration(string animationName)
        {
            return DefaultDuration;
        }

        public Animation FindAnimation(string animationName)
        {
            return new Animation(animationName, AnimationDuration(animationName));
        }
    }

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        public float Duration { get; private set; }
    }

    public class Skeleton
    {
        public SkeletonData data;
        private string _skin;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
        }

        public void SetSkin(string skinName)
        {
            _skin = skinName;
        }

        public void SetToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        public event AnimationState.TrackEntryDelegate Complete;

        internal string animationName;
        internal float duration;
        internal bool completed;

        public bool Loop { get; set; }

        public float TrackTime { get; set; }

        internal bool FireComplete()
        {
            completed = true;
            if (Complete != null)
            {
                Complete(this);
            }
            return true;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        private readonly SkeletonData _data;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            _data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            var entry = new TrackEntry
            {
                animationName = animationName,
                duration = _data != null ? _data.AnimationDuration(animationName) : SkeletonData.DefaultDuration,
                Loop = loop
            };
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public void ClearTracks()
        {
            _tracks.Clear();
        }

        public void Update(float delta)
        {
            foreach (TrackEntry entry in _tracks.ToArray())
            {
                if (entry == null)
                {
                    continue;
                }
                entry.TrackTime += delta;
                if (!entry.Loop && !entry.completed && entry.TrackTime >= entry.duration)
                {
                    entry.FireComplete();
                    if (Complete != null)
                    {
                        Complete(entry);
                    }
                }
            }
        }
    }

    // A Spine event keyed on a timeline; referenced by the Timeline interface.
    public class Event
    {
        public string Name;
    }

    // A page of a texture atlas; referenced by the TextureLoader interface.
    public class AtlasPage
    {
        public string name;
        public object rendererObject;
    }

    // Spine's list type with its backing array exposed; referenced by the Timeline interface.
    public class ExposedList<T> : List<T>
    {
    }
}
