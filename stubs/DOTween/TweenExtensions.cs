// Stand-in for DG.Tweening.TweenSettingsExtensions / TweenExtensions (DOTween library): the chained
// settings (SetEase, SetLoops, OnComplete), Sequence building (Append, AppendInterval) and control
// (Play, Pause, Kill). Like the library's, they do nothing on a null or killed tween. A tween that cannot
// be added to a Sequence (null, killed or already started Sequence) keeps playing on its own.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && !t.killed) t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.killed || t.started) return t;
            if (loops == 0) loops = 1;
            if (loops < 0) loops = t.owner != null ? 1 : -1;
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && !t.killed) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.CanAdd(t)) s.Insert(s.duration, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && !s.killed && !s.started) s.duration += interval;
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.killed && t.owner == null) t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && !t.killed && t.owner == null) t.isPlaying = false;
            return t;
        }

        // complete = true first sends the tween to its end (raising OnComplete); a nested tween can't be killed alone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed || t.owner != null) return;
            t.DoKill(complete);
        }
    }
}
