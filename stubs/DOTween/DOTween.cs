// Stand-in for DG.Tweening.DOTween (DOTween library): generic tweens (To for int values, ToAlpha for a
// Color's alpha), Sequence creation, and the tween clock. Tweens advance once a frame on the engine's
// StubEngine.Engine.Tick by Time.deltaTime (so they stop while Time.timeScale is 0); a tween created
// during a frame's tween update starts on the next frame.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener(null, duration, () => start = getter(),
                e => setter((int)Math.Round(start * (1.0 - e) + endValue * (double)e)));
        }

        // Tweens only the alpha of the color; the other channels are left as they are when it is set.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(null, duration, () => start = getter().a, e =>
            {
                Color c = getter();
                c.a = start * (1f - e) + endValue * e;
                setter(c);
            });
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();
        static bool hooked;
        internal static bool updating;
        internal static readonly List<ExceptionDispatchInfo> errors = new List<ExceptionDispatchInfo>();

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                StubEngine.Engine.Tick += Update;
                StubEngine.Engine.Booting += active.Clear;
            }
            active.Add(t);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            int count = active.Count;
            updating = true;
            try
            {
                if (dt > 0f)
                    for (int i = 0; i < count; i++)
                    {
                        Tween t = active[i];
                        if (!t.killed && t.owner == null && t.isPlaying) t.Advance(dt);
                    }
            }
            finally { updating = false; }
            active.RemoveAll(t => t.killed || t.owner != null);
            if (errors.Count == 0) return;
            ExceptionDispatchInfo first = errors[0];
            for (int i = 1; i < errors.Count; i++) Debug.LogError(errors[i].SourceException);
            errors.Clear();
            first.Throw();  // reported by the engine like an exception in a script
        }
    }
}
