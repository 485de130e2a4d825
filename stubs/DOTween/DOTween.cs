// Small working replacement for DOTween (DG.Tweening): tweens of Vector3/float values and Transform shortcuts,
// relative values, loops (Restart/Yoyo), sequences (Append/Join/Insert), easing (OutQuad by default), run after
// each frame's Update by the engine stand-in on scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public enum Ease { Linear, OutQuad }
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public interface IDOTweenInit { IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity); }

	public static class DOTween
	{
		public static Ease defaultEaseType = Ease.OutQuad;
		internal static readonly List<Tween> running = new List<Tween>();
		sealed class Init_ : IDOTweenInit { public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; } }

		static DOTween()
		{
			Engine.AfterUpdate += Update;
			Engine.OnReset += () => running.Clear();
		}

		/// <summary>
		/// The arguments are ignored here, and SetCapacity on the result does nothing, whereas
		/// DOTween's Init applies these options and its SetCapacity sets the tween capacities.
		/// </summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { return new Init_(); }
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new Tweener(() => getter(), v => setter(v), endValue, duration));
		}
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new Tweener(() => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration));
		}
		public static Sequence Sequence() { return Add(new Sequence()); }

		static T Add<T>(T t) where T : Tween { running.Add(t); return t; }

		static void Update(float dt)
		{
			foreach (Tween t in running.ToArray())
			{
				if (t.killed) continue;
				if (t.target is UnityEngine.Object o && o == null) { t.Kill(); continue; }
				t.elapsed += dt;
				float pos = t.elapsed;
				float full = t.Duration(true);
				t.Goto(Math.Min(pos, full));
				if (pos >= full) t.Kill();
			}
			running.RemoveAll(t => t.killed);
		}
	}

	public abstract class Tween
	{
		internal float duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool relative, killed, started;
		internal Ease ease = DOTween.defaultEaseType;
		public object target;

		/// <summary>Applies the tween at `pos` seconds from its start (loops included).</summary>
		internal void Goto(float pos)
		{
			if (!started) { started = true; Startup(); }
			float d = Duration(false);
			if (d <= 0f) { Apply(1f, false); return; }
			int loop = (int)Math.Floor(pos / d);
			float local = pos - loop * d;
			if (loops >= 0 && loop >= loops) { loop = loops - 1; local = d; }
			// Only Yoyo plays backwards here; LoopType.Incremental plays like Restart, while
			// DOTween moves each new loop's start on by the whole change.
			bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
			Apply(back ? 1f - local / d : local / d, back);
		}
		internal virtual void Startup() { }
		internal abstract void Apply(float t, bool backwards);
		internal abstract float BaseDuration { get; }

		public float Duration(bool includeLoops = true)
		{
			float d = BaseDuration;
			return !includeLoops ? d : loops < 0 ? float.PositiveInfinity : d * loops;
		}
		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete && !float.IsInfinity(Duration(true))) Goto(Duration(true));
			killed = true;
		}

		internal static float Eval(Ease e, float t)
		{
			// Any ease other than Linear runs as OutQuad in this stub, which knows only these two;
			// DOTween has its own curve for each Ease.
			return e == Ease.Linear ? t : t * (2f - t);
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Vector3> getter;
		readonly Action<Vector3> setter;
		readonly Vector3 endValue;
		Vector3 from, change;

		internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
		}
		internal Func<Vector3, Vector3, Vector3> adjustEnd;
		internal override float BaseDuration { get { return duration; } }
		internal override void Startup()
		{
			from = getter();
			Vector3 to = relative ? from + endValue : endValue;
			if (adjustEnd != null) to = adjustEnd(from, to);
			change = to - from;
		}
		internal override void Apply(float t, bool backwards) { setter(from + change * Eval(ease, t)); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween t)> items = new List<(float, Tween)>();
		float lastAt;
		internal Sequence() { ease = Ease.Linear; }
		internal override float BaseDuration { get { return items.Count == 0 ? 0f : items.Max(i => i.at + i.t.Duration(true)); } }

		internal Sequence Add(float at, Tween t)
		{
			DOTween.running.Remove(t);
			items.Add((at, t));
			lastAt = at;
			return this;
		}
		internal float LastAt { get { return lastAt; } }

		internal override void Apply(float t, bool backwards)
		{
			float time = Eval(ease, t) * Duration(false);
			var order = items.OrderBy(i => i.at).ToList();
			if (backwards) order.Reverse();
			foreach (var (at, tw) in order)
				if (time >= at || tw.started) tw.Goto(Math.Max(0f, Math.Min(time - at, tw.Duration(true))));
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
		public static Sequence Append(this Sequence s, Tween t) { return s.Add(s.Duration(false), t); }
		public static Sequence Join(this Sequence s, Tween t) { return s.Add(s.LastAt, t); }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Add(atPosition, t); }
	}

	public static class TweenExtensions
	{
		public static float Duration(this Tween t, bool includeLoops = true) { return t.Duration(includeLoops); }
	}

	public static class ShortcutExtensions
	{
		static Tweener Float(Transform tr, Func<float> get, Action<float> set, float end, float duration)
		{
			return DOTween.To(() => get(), v => set(v), end, duration).SetTarget(tr);
		}
		/// <summary>
		/// snapping is ignored in these shortcuts; DOTween rounds the values to whole numbers when
		/// it is true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => t.position, v => t.position = v, endValue, duration).SetTarget(t);
		}
		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return Float(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration);
		}
		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return Float(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration);
		}
		/// <summary>Tweens Euler angles; Fast takes the shortest way on each axis.</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Tweener tw = DOTween.To(() => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration).SetTarget(t);
			// Only Fast changes the end here; WorldAxisAdd and LocalAxisAdd rotate to endValue as
			// absolute angles instead of adding it, as DOTween does.
			if (mode == RotateMode.Fast) tw.adjustEnd = (from, to) => new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
			return tw;
		}
		static float Near(float from, float to) { float d = ((to - from) % 360f + 540f) % 360f - 180f; return from + d; }
		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
		{
			return Float(t, () => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration);
		}
	}
}
