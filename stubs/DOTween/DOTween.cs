// Stand-in for DOTween (DG.Tweening): the DOTween entry points (To, ToAlpha, Sequence) and the manager that runs
// every tween on Unity's player loop. A hidden "[DOTween]" object (DontDestroyOnLoad) advances all live tweens
// by Time.deltaTime in its Update; it is made on first use and again once it was destroyed (a reset world), and
// the tweens of the old one are dropped then. A tween whose target object was destroyed is killed. A test makes
// tweens finish by running the player loop for their duration.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(() => start = getter(), t => setter(start + (endValue - start) * t), duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener(() => start = getter(), t => setter((int) System.Math.Round(start + (endValue - start) * t)), duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(() => start = getter(), t => setter(Vector3.LerpUnclamped(start, endValue, t)), duration);
        }

        // Tweens only the alpha; the colour's other channels are read again at every step.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(() => start = getter().a, t =>
            {
                Color c = getter();
                c.a = start + (endValue - start) * t;
                setter(c);
            }, duration);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> s_tweens = new List<Tween>();
        private static DOTweenComponent s_driver;

        public static void Add(Tween t)
        {
            if (s_driver == null)
            {
                // Tweens of a driver that is gone (its world was reset) stop with it.
                s_tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_driver = go.AddComponent<DOTweenComponent>();
            }
            s_tweens.Add(t);
        }

        public static int KillByTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.active && !t.nested && Equals(t.target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static void Update(float deltaTime)
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!t.active || t.nested || !t.playing)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    t.DoKill();
                    continue;
                }
                t.elapsed += deltaTime;
                t.Goto(t.elapsed);
            }
            s_tweens.RemoveAll(t => !t.active || t.nested);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
