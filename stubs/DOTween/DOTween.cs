// Stand-in for DOTween (DG.Tweening): tweens, sequences and delayed calls ticked once a frame by the engine loop, with loops, delays, relative values, a few eases and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	/// <summary>
	/// Only these eases exist in this stub, and Unset or any other value is evaluated as OutQuad
	/// (0.5 gives 0.75), while DOTween offers many more eases.
	/// </summary>
	public enum Ease { Unset, Linear, OutQuad, InExpo, OutExpo, OutElastic }
	public enum LoopType { Restart, Yoyo }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

		static DOTween()
		{
			Engine.Ticking += Update;
			Engine.Resetting += () => { foreach (Tween t in tweens.ToArray()) t.Kill(); };
		}

		/// <summary>
		/// This stub keeps only logBehaviour and ignores recycleAllByDefault and useSafeMode,
		/// unlike DOTween, which uses them. The destroyed-target check in Update always runs,
		/// whatever is passed.
		/// </summary>
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value; }
		internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b)); }
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) { return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b)); }
		internal static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration) { return Add(new TweenerCore<Quaternion>(getter, setter, endValue, duration, Quaternion.SlerpUnclamped, (a, b) => a * b)); }
		public static Sequence Sequence() { return Add(new Sequence()); }

		public static int Kill(object target, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray()) if (t.active && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
			return n;
		}

		static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active) continue;
				// Safe mode: a tween whose target was destroyed is killed quietly.
				if (t.target is UnityEngine.Object && !(UnityEngine.Object)t.target) { t.Kill(); continue; }
				try { t.Advance(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime); }
				catch (Exception e) { Debug.LogException(e); t.Kill(); }
			}
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
				case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				case Ease.OutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
				default: return t * (2f - t);
			}
		}
	}

	public static class DOVirtual
	{
		// The callback runs at the end of each loop.
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Sequence s = DOTween.Sequence().AppendInterval(delay);
			s.onStepComplete = callback;
			s.ignoreTimeScale = ignoreTimeScale;
			return s;
		}
	}

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsed;
		internal int loops = 1, doneLoops, loop;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool relative, started, finished, active = true, ignoreTimeScale;
		internal TweenCallback onComplete, onStepComplete;

		internal virtual float Length { get { return duration; } }
		// Span inside a sequence (a tween looping forever counts one loop there).
		internal float Span { get { return delay + Length * Math.Max(loops, 1); } }
		internal abstract void Startup();
		internal abstract void Render(float p);

		/// <summary>
		/// For a tween set to loop forever (loops of -1), this stub returns the length of one loop,
		/// while DOTween returns infinity when loops are included.
		/// </summary>
		public float Duration(bool includeLoops = true) { return includeLoops && loops > 1 ? Length * loops : Length; }

		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete && loops >= 0) Goto(delay + Length * loops);
			active = false;
			DOTween.tweens.Remove(this);
		}

		internal void Advance(float dt)
		{
			elapsed += dt;
			Goto(elapsed);
			if (finished) Kill();
		}

		// Puts the tween at time t from its creation (delay included) and runs the callbacks passed on the way.
		internal void Goto(float t)
		{
			float tt = t - delay;
			if (tt < 0f) { if (started) Render(DOTween.Evaluate(ease, 0f)); return; }
			if (!started) { started = true; Startup(); }
			float len = Length, local;
			int prev = loop, next;
			bool end = loops >= 0 && (len <= 0f || tt >= len * loops);
			if (end) { next = Math.Max(loops - 1, 0); local = len; }
			else if (len <= 0f) { next = doneLoops; local = len; }
			else { next = (int)(tt / len); local = tt - next * len; }
			// A loop passed over in this step is first rendered at its end.
			if (next > prev) Render(DOTween.Evaluate(ease, loopType == LoopType.Yoyo && prev % 2 == 1 ? 0f : 1f));
			loop = next;
			float p = len > 0f ? local / len : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
			Render(DOTween.Evaluate(ease, p));
			int done = end ? loops : len <= 0f ? doneLoops + 1 : loop;
			while (doneLoops < done && active) { doneLoops++; if (onStepComplete != null) onStepComplete(); }
			if (end && !finished && active) { finished = true; if (onComplete != null) onComplete(); }
		}
	}

	public abstract class Tweener : Tween { }

	sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		readonly T endValue;
		T from, to;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp; this.add = add;
		}

		internal override void Startup() { from = getter(); to = relative ? add(from, endValue) : endValue; }
		internal override void Render(float p) { setter(lerp(from, to, p)); }
	}

	public sealed class Sequence : Tween
	{
		sealed class Item { public float at; public Tween tween; }
		readonly List<Item> items = new List<Item>();
		float lastInsert, lastTime;
		int renderedLoop;

		internal Sequence() { ease = Ease.Linear; }

		internal override float Length { get { float l = duration; foreach (Item i in items) l = Math.Max(l, i.at + i.tween.Span); return l; } }
		internal override void Startup() { }

		Sequence Put(float at, Tween t)
		{
			DOTween.tweens.Remove(t);
			lastInsert = at;
			int k = items.FindLastIndex(i => i.at <= at) + 1;
			items.Insert(k, new Item { at = at, tween = t });
			return this;
		}

		public Sequence Append(Tween t) { return Put(Length, t); }
		public Sequence Join(Tween t) { return Put(lastInsert, t); }
		public Sequence Insert(float atPosition, Tween t) { return Put(atPosition, t); }
		public Sequence AppendInterval(float interval) { duration = Length + interval; return this; }
		public Sequence AppendCallback(TweenCallback callback) { return Put(Length, new CallbackTween { onComplete = callback }); }

		internal override void Render(float p)
		{
			float time = p * Length;
			if (loopType == LoopType.Restart && loop != renderedLoop)
			{
				foreach (Item i in items) { i.tween.doneLoops = 0; i.tween.finished = false; }
				lastTime = 0f;
			}
			renderedLoop = loop;
			bool back = time < lastTime;
			for (int k = 0; k < items.Count; k++)
			{
				Item i = items[back ? items.Count - 1 - k : k];
				if (i.tween.active) i.tween.Goto(time - i.at);
			}
			lastTime = time;
		}

		sealed class CallbackTween : Tween
		{
			internal override void Startup() { }
			internal override void Render(float p) { }
		}
	}
}
