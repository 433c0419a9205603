// Stand-in for the Spine runtime's Unity part (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer and
// SkeletonAnimation. A SkeletonAnimation initializes itself in Awake (skeleton and AnimationState, also when no
// data asset was assigned, as for the engine stand-in's placeholders) and advances its state by
// Time.deltaTime * timeScale in Update, so non-looping animations fire Complete on the player loop.
// AnimationName reads (and sets, with `loop`) the animation of track 0. MeshGenerator is referenced by the
// mesh buffers in src/Spine.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        private SkeletonData _data;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return _data ?? (_data = new SkeletonData { Name = name });
        }
    }

    public class MeshGenerator
    {
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [System.NonSerialized] public Skeleton skeleton;
        [System.NonSerialized] public bool valid;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
            {
                return;
            }
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            skeleton = new Skeleton(data);
            valid = true;
        }

        public virtual void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [System.NonSerialized] public Spine.AnimationState state;
        public float timeScale = 1f;
        public bool loop;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public string AnimationName
        {
            get
            {
                TrackEntry entry = state != null ? state.GetCurrent(0) : null;
                return entry != null ? entry.animationName : null;
            }
            set
            {
                if (value == AnimationName)
                {
                    return;
                }
                Initialize(false);
                if (string.IsNullOrEmpty(value))
                {
                    state.ClearTracks();
                }
                else
                {
                    state.SetAnimation(0, value, loop);
                }
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
            {
                return;
            }
            base.Initialize(overwrite);
            state = new Spine.AnimationState(skeleton.data);
        }

        public virtual void Update()
        {
            if (state != null)
            {
                state.Update(Time.deltaTime * timeScale);
            }
        }
    }
}
