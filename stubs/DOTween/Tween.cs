// Stand-in for DG.Tweening.Tween / Tweener / Sequence, TweenCallback, Ease, LoopType and the
// DG.Tweening.Core getter/setter delegates (DOTween library): the tween objects and their timeline.
// A tween starts up (takes its start value) on its first frame, interpolates with its Ease to the end
// value, lands exactly on it, raises OnComplete once and is then killed (auto-kill). A Sequence plays
// its nested tweens on one timeline; each nested tween starts up when the Sequence first reaches it.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;              // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool isPlaying = true;      // tweens play on their own unless paused
        internal bool started, killed, complete;
        internal Sequence owner;             // the Sequence this tween is nested in, if any
        internal double elapsed;
        internal TweenCallback onComplete;

        // Take the start values (first time the tween is run). May kill the tween.
        internal abstract void Startup();
        // Show the tween at local time pos (0..duration) of one loop.
        internal abstract void Render(float pos);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return t * (2f - t);  // OutQuad
            }
        }

        // Total time of all loops (an infinite tween counts one loop, as when nested).
        internal double FullDuration => loops > 0 ? (double)duration * loops : duration;

        // Advance a free (not nested) tween by dt; called from the frame clock.
        internal void Advance(float dt)
        {
            elapsed += dt;
            Goto(elapsed);
            if (complete) DoKill(false);
        }

        // Frame times are sums of float steps: a time within Eps of a loop end counts as that end.
        const double Eps = 1e-4;

        // Move the tween to the given time since its start, counting loops; fires OnComplete on arrival at the end.
        internal void Goto(double el)
        {
            if (killed) return;
            if (!started)
            {
                started = true;
                Startup();
                if (killed) return;
            }
            bool done = duration <= 0f || (loops > 0 && el >= (double)duration * loops - Eps);
            long loop;
            float pos;
            if (done) { loop = Math.Max(loops, 1) - 1; pos = duration; }
            else
            {
                double q = Math.Max(el, 0.0) / duration;
                loop = (long)Math.Round(q);
                if (Math.Abs(q - loop) * duration < Eps) pos = 0f;
                else
                {
                    loop = (long)Math.Floor(q);
                    pos = Math.Min((float)((q - loop) * duration), duration);
                }
            }
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) pos = duration - pos;
            Render(pos);
            if (killed) return;
            if (!done) { complete = false; return; }
            if (complete) return;
            complete = true;
            Fire(onComplete);
        }

        // Stop for good; with completeFirst the tween is first sent to its end (raising OnComplete).
        internal virtual void DoKill(bool completeFirst)
        {
            if (killed) return;
            if (completeFirst && loops > 0 && !complete) Goto(FullDuration);
            killed = true;
        }

        // A callback that throws during the frame's tween update does not stop the other tweens: the error
        // is passed on to the engine once the update is over (see TweenManager).
        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            if (!TweenManager.updating) { cb(); return; }
            try { cb(); }
            catch (Exception e) { TweenManager.errors.Add(ExceptionDispatchInfo.Capture(e)); }
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;  // null for DOTween.To/ToAlpha
        readonly Action startup;
        readonly Action<float> apply;        // receives the eased factor (0 = start value, 1 = end value)

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            ease = Ease.OutQuad;
            TweenManager.Add(this);
        }

        // A tween whose target was destroyed, or whose getter/setter hits a null, stops silently (safe mode).
        bool TargetGone => (object)target != null && target == null;

        internal override void Startup()
        {
            if (TargetGone) { killed = true; return; }
            try { startup(); }
            catch (NullReferenceException) { killed = true; }
        }

        internal override void Render(float pos)
        {
            if (TargetGone) { killed = true; return; }
            float e = duration > 0f ? Evaluate(ease, pos / duration) : 1f;
            try { apply(e); }
            catch (NullReferenceException) { killed = true; }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<float> starts = new List<float>();
        readonly List<Tween> items = new List<Tween>();

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenManager.Add(this);
        }

        // Once a Sequence has started it is locked: nothing more can be added.
        internal bool CanAdd(Tween t)
        {
            return !killed && !started && t != null && t != this && !t.killed && t.owner == null && !(t is Sequence s && s.started);
        }

        internal void Insert(float at, Tween t)
        {
            t.owner = this;
            t.isPlaying = true;
            if (t.loops < 0) t.loops = 1;    // no infinite loops inside a Sequence
            starts.Add(at);
            items.Add(t);
            duration = Math.Max(duration, (float)(at + t.FullDuration));
        }

        internal override void Startup()
        {
            if (items.Count == 0 && onComplete == null) killed = true;  // an empty Sequence with no callback is dropped
        }

        internal override void Render(float pos)
        {
            float time = duration > 0f ? Evaluate(ease, pos / duration) * duration : pos;
            // tweens the timeline has moved back before (Yoyo / Restart loops) return to their start, latest first
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (starts[i] > time && items[i].started) items[i].Goto(0f);
                if (killed) return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (starts[i] > time) continue;
                items[i].Goto(Math.Min((double)time - starts[i], items[i].FullDuration));
                if (killed) return;
            }
        }

        internal override void DoKill(bool completeFirst)
        {
            base.DoKill(completeFirst);
            foreach (Tween t in items) t.DoKill(false);
        }
    }
}
