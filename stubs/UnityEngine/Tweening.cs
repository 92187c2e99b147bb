// Stand-in for the tween library (DG.Tweening / DOTween): tweens run over game time on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // OutQuad is the library's default.
    public enum Ease { Linear, InOutSine, OutQuad, InBack, OutBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, LocalAxisAdd }

    #region Tweens

    public abstract class Tween
    {
        internal const float Epsilon = 0.0001f;

        internal object target;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started;
        internal bool completed;
        internal bool killed;
        internal bool paused;
        internal Sequence parent;
        internal TweenCallback onComplete;

        // Time the tween takes inside a sequence (endless loops count once).
        internal float Length => duration * Math.Max(loops, 1);

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            killed = true;
        }

        // Moves the tween to its local time t.
        internal abstract void Goto(float t);

        // Jumps to the end and fires OnComplete (not for endless loops).
        internal abstract void Complete();

        internal virtual void CollectByTarget(object byTarget, List<Tween> found)
        {
            if (!killed && !completed && ReferenceEquals(target, byTarget))
            {
                found.Add(this);
            }
        }

        protected void Finish()
        {
            completed = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        // Called when the tween starts: captures the from-value and returns the setter of the eased position.
        internal Func<Action<float>> startup;
        private Action<float> setter;

        internal Tweener() { }

        private void Startup()
        {
            if (!started)
            {
                started = true;
                setter = startup();
            }
        }

        internal override void Goto(float t)
        {
            if (completed || killed)
            {
                return;
            }
            Startup();
            if (loops >= 0 && t >= duration * loops - Epsilon)
            {
                Complete();
                return;
            }
            if (duration <= 0f)
            {
                setter(1f);
                return;
            }
            int loop = (int)(t / duration);
            Set(loop, (t - loop * duration) / duration);
        }

        internal override void Complete()
        {
            if (completed || killed)
            {
                return;
            }
            Startup();
            Set(Math.Max(loops, 1) - 1, 1f);
            // A tween set to loop forever is still moved to its end and stopped here, without
            // OnComplete; in DOTween, Complete has no effect on tweens with infinite loops.
            if (loops < 0)
            {
                completed = true;
            }
            else
            {
                Finish();
            }
        }

        private void Set(int loop, float f)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                f = 1f - f;
            }
            float e = Evaluate(ease, f);
            setter(loopType == LoopType.Incremental ? loop + e : e);
        }

        private static float Evaluate(Ease ease, float x)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.OutQuad:
                    return x * (2f - x);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * x) - 1f);
                case Ease.InBack:
                    return x * x * ((s + 1f) * x - s);
                case Ease.OutBack:
                    x -= 1f;
                    return x * x * ((s + 1f) * x + s) + 1f;
                default:
                    return x;
            }
        }
    }

    // Ease and loops set on a sequence are kept but not used: it runs its timeline once.
    public class Sequence : Tween
    {
        private class Entry
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Add(duration, t, null);
        }

        public Sequence Join(Tween t)
            => Add(lastStart, t, null);

        public Sequence Insert(float atPosition, Tween t)
        {
            lastStart = atPosition;
            return Add(atPosition, t, null);
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
            => Add(duration, null, callback);

        // Entries stay sorted by start time, in the order they were added.
        private Sequence Add(float start, Tween t, TweenCallback callback)
        {
            if (t != null)
            {
                t.parent = this;
                duration = Math.Max(duration, start + t.Length);
            }
            int i = entries.Count;
            while (i > 0 && entries[i - 1].start > start)
            {
                i--;
            }
            entries.Insert(i, new Entry { start = start, tween = t, callback = callback });
            return this;
        }

        internal override void Goto(float t)
        {
            if (completed || killed)
            {
                return;
            }
            started = true;
            bool end = t >= duration - Epsilon;
            for (int i = 0; i < entries.Count && !killed; i++)
            {
                Entry e = entries[i];
                if (!end && e.start > t)
                {
                    break;
                }
                if (e.callback != null)
                {
                    if (!e.fired)
                    {
                        e.fired = true;
                        e.callback();
                    }
                    continue;
                }
                Tween c = e.tween;
                if (c.completed || c.killed)
                {
                    continue;
                }
                if (c.TargetDestroyed)
                {
                    c.killed = true;
                }
                else if (end || t - e.start >= c.Length - Epsilon)
                {
                    c.Complete();
                }
                else
                {
                    c.Goto(t - e.start);
                }
            }
            if (end && !killed && !completed)
            {
                Finish();
            }
        }

        internal override void Complete()
        {
            Goto(duration);
        }

        internal override void CollectByTarget(object byTarget, List<Tween> found)
        {
            if (killed || completed)
            {
                return;
            }
            foreach (Entry e in entries)
            {
                e.tween?.CollectByTarget(byTarget, found);
            }
        }
    }

    #endregion

    #region Engine

    public static class TweenEngine
    {
        private static readonly List<Tween> active = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        // Called by the engine stand-in once a frame, after coroutines.
        public static void Update(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.parent != null || t.completed || t.killed || t.paused)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    t.killed = true;
                    continue;
                }
                t.elapsed += deltaTime;
                t.Goto(t.elapsed);
            }
            active.RemoveAll(t => t.parent != null || t.completed || t.killed);
        }

        // Called by the engine stand-in on reset and on scene load.
        public static void KillAll()
        {
            foreach (Tween t in active)
            {
                t.killed = true;
            }
            active.Clear();
        }

        // Pauses or plays every running top-level tween; returns how many changed.
        internal static int SetPausedAll(bool paused)
        {
            int changed = 0;
            foreach (Tween t in active)
            {
                if (t.parent == null && !t.completed && !t.killed && t.paused != paused)
                {
                    t.paused = paused;
                    changed++;
                }
            }
            return changed;
        }

        internal static int Kill(object target, bool complete)
        {
            List<Tween> found = new List<Tween>();
            foreach (Tween t in active)
            {
                if (t.parent == null)
                {
                    t.CollectByTarget(target, found);
                }
            }
            foreach (Tween t in found)
            {
                t.Kill(complete);
            }
            return found.Count;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
            => TweenEngine.Add(new DG.Tweening.Sequence());

        public static int PauseAll()
            => TweenEngine.SetPausedAll(true);

        public static int PlayAll()
            => TweenEngine.SetPausedAll(false);
    }

    #endregion

    #region Settings

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 loops forever; 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Tweens start by themselves; Play changes nothing.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    #endregion

    #region Shortcuts

    public static class ShortcutExtensions
    {
        #region Transform

        /// <summary>
        /// The snapping argument is ignored here; in DOTween, true rounds every tweened value to a
        /// whole number.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, duration, () => target.position, v => target.position = v, a => endValue);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return F(target, duration, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                p.x = x;
                target.position = p;
            }, endValue);
        }

        /// <summary>
        /// The snapping argument is ignored here; in DOTween, true rounds every tweened value to a
        /// whole number.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, duration, () => target.localPosition, v => target.localPosition = v, a => endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return F(target, duration, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return F(target, duration, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue);
        }

        // Moves to endValue with numJumps arcs of jumpPower height on the way.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return To(target, duration, () =>
            {
                Vector3 a = target.localPosition;
                Vector3 c = endValue - a;
                int n = Math.Max(numJumps, 1);
                return e =>
                {
                    float j = Math.Min(Math.Max(e, 0f), 1f) * n % 1f;
                    target.localPosition = a + c * e + new Vector3(0f, jumpPower * 4f * j * (1f - j), 0f);
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, duration, () => target.localScale, v => target.localScale = v, a => endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => V3(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, a => RotateEnd(a, endValue, mode));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => V3(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, a => RotateEnd(a, endValue, mode));

        // Scale bounces around its value 10 times and settles back.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            return Offset(target, duration, () => target.localScale, v => target.localScale = v, x =>
            {
                float s = (float)Math.Sin(x * Math.PI * 10);
                return punch * (s * (1f - x));
            });
        }

        // Scale wobbles by up to strength on every axis and settles back.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f)
        {
            // The wobble is a fixed sine pattern, the same on every call, whereas DOTween's shake
            // moves the scale in random directions.
            return Offset(target, duration, () => target.localScale, v => target.localScale = v, x =>
            {
                double w = x * Math.PI * 20.0;
                return new Vector3((float)Math.Sin(w), (float)Math.Sin(w * 1.3 + 1.0), (float)Math.Sin(w * 1.7 + 2.0)) * (strength * (1f - x));
            });
        }

        #endregion

        #region UI

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return To(target, duration, () =>
            {
                Color a = target.color;
                return e => target.color = new Color(a.r + (endValue.r - a.r) * e, a.g + (endValue.g - a.g) * e,
                    a.b + (endValue.b - a.b) * e, a.a + (endValue.a - a.a) * e);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return F(target, duration, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => F(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);

        #endregion

        // Kills the tweens made on this target (inside sequences too); complete jumps them to their end first.
        public static int DOKill(this Component target, bool complete = false)
            => TweenEngine.Kill(target, complete);

        #region Helpers

        private static Tweener To(object target, float duration, Func<Action<float>> startup)
            => TweenEngine.Add(new Tweener { target = target, duration = duration, startup = startup });

        private static Tweener F(object target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            return To(target, duration, () =>
            {
                float a = get();
                return e => set(a + (endValue - a) * e);
            });
        }

        private static Tweener V3(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> endFrom)
        {
            return To(target, duration, () =>
            {
                Vector3 a = get();
                Vector3 c = endFrom(a) - a;
                return e => set(a + c * e);
            });
        }

        private static Tweener Offset(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<float, Vector3> offset)
        {
            Tweener t = To(target, duration, () =>
            {
                Vector3 a = get();
                return x => set(a + offset(x));
            });
            t.ease = Ease.Linear;
            return t;
        }

        // Fast turns each angle the short way round; LocalAxisAdd adds them.
        private static Vector3 RotateEnd(Vector3 from, Vector3 to, RotateMode mode)
        {
            if (mode != RotateMode.Fast)
            {
                return from + to;
            }
            return from + new Vector3(ShortAngle(from.x, to.x), ShortAngle(from.y, to.y), ShortAngle(from.z, to.z));
        }

        private static float ShortAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        #endregion
    }

    #endregion
}
