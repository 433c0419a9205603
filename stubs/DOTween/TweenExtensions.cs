// Stand-in for DOTween (DG.Tweening): the chained settings (SetEase, SetDelay, OnComplete, OnUpdate) and the
// controls (Kill, Complete, Pause, Play, IsActive, IsPlaying). Kill(true) and Complete jump to the end value and
// fire OnComplete first; a killed tween stops and never fires again. The controls accept a null tween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete && !t.nested)
            {
                t.Goto(t.FullDuration);
            }
            t.DoKill();
        }

        public static void Complete(this Tween t)
        {
            if (t != null && t.active && !t.nested)
            {
                t.Goto(t.FullDuration);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = true;
            }
            return t;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing && !t.completed;
        }
    }
}
