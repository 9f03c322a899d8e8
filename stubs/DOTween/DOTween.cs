// Stand-in for DOTween: tweens that really run, ticked every frame by a hidden DontDestroyOnLoad object; the
// shortcuts, eases, loops, delays and callbacks that the scripts use. Tweens of a destroyed target end quietly.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InBounce, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public delegate void TweenCallback();

	public class Tween
	{
		internal object target;
		internal float duration, delay, elapsed;
		internal int loops = 1, done;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled, killed;
		internal TweenCallback onUpdate, onComplete;
		internal Func<Action<float>> setup;
		internal Action<float> apply;

		public Tween SetEase(Ease e) { ease = e; return this; }
		public Tween SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
		public Tween SetDelay(float d) { delay = d; return this; }
		/// <summary>true runs the tween on unscaled time.</summary>
		public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
		public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

		/// <summary>Advances by dt; true once the tween has ended.</summary>
		internal bool Advance(float dt)
		{
			if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
			if (apply == null) apply = setup();
			elapsed += dt;
			while (elapsed >= duration)
			{
				if (loops >= 0 && ++done >= loops)
				{
					apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
					onUpdate?.Invoke();
					onComplete?.Invoke();
					return true;
				}
				elapsed -= duration;
				if (duration <= 0) break;
			}
			float p = duration > 0 ? elapsed / duration : 1f;
			apply(Eased(loopType == LoopType.Yoyo && done % 2 == 1 ? 1 - p : p));
			onUpdate?.Invoke();
			return false;
		}

		float Eased(float p)
		{
			const float pi = (float)Math.PI;
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.InSine: return 1 - Mathf.Cos(p * pi / 2);
				case Ease.OutSine: return Mathf.Sin(p * pi / 2);
				case Ease.InOutSine: return -(Mathf.Cos(pi * p) - 1) / 2;
				case Ease.InQuad: return p * p;
				case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - (2 - 2 * p) * (2 - 2 * p) / 2;
				case Ease.InBounce: return 1 - Bounce(1 - p);
				case Ease.OutBounce: return Bounce(p);
				default: return 1 - (1 - p) * (1 - p);
			}
		}

		static float Bounce(float p)
		{
			if (p < 1 / 2.75f) return 7.5625f * p * p;
			if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
			if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
			p -= 2.625f / 2.75f;
			return 7.5625f * p * p + 0.984375f;
		}
	}

	public class Tweener : Tween { }

	/// <summary>The hidden object whose Update ticks every tween.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update() => DOTween.Tick();
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static GameObject ticker;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			Add(null, duration, () => { float from = getter(); return p => setter(from + (endValue - from) * p); });
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
			Add(null, duration, () => { int from = getter(); return p => setter((int)Math.Round(from + (endValue - from) * p)); });

		internal static Tweener Add(object target, float duration, Func<Action<float>> setup)
		{
			if (ticker == null)
			{
				ticker = new GameObject("[DOTween]");
				ticker.AddComponent<DOTweenComponent>();
				UnityEngine.Object.DontDestroyOnLoad(ticker);
			}
			Tweener t = new Tweener { target = target, duration = duration, setup = setup };
			tweens.Add(t);
			return t;
		}

		public static int Kill(object target)
		{
			int n = 0;
			foreach (Tween t in tweens) if (t.target == target && !t.killed) { t.killed = true; n++; }
			return n;
		}

		internal static void Reset() { tweens.Clear(); ticker = null; }

		internal static void Tick()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.killed && t.target is UnityEngine.Object o && o == null) t.killed = true;
				if (t.killed) { tweens.Remove(t); continue; }
				try { if (t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(t); }
				catch (Exception ex) { Host.Report(ex); tweens.Remove(t); }
			}
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener V3(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> to) =>
			DOTween.Add(t, d, () => { Vector3 from = get(), end = to(from); return p => set(Vector3.Lerp(from, end, p)); });
		static Tweener V2(RectTransform t, float d, Func<Vector2> get, Action<Vector2> set, Func<Vector2, Vector2> to) =>
			DOTween.Add(t, d, () => { Vector2 from = get(), end = to(from); return p => set(Vector2.Lerp(from, end, p)); });

		public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
			V3(t, duration, () => t.position, v => t.position = v, f => new Vector3(endValue, f.y, f.z));
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
			V3(t, duration, () => t.localPosition, v => t.localPosition = v, f => endValue);
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
			V3(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(endValue, f.y, f.z));
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
			V3(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, endValue, f.z));
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
			V3(t, duration, () => t.localScale, v => t.localScale = v, f => endValue);
		public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);
		public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
			V3(t, duration, () => t.localScale, v => t.localScale = v, f => new Vector3(endValue, f.y, f.z));
		public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
			V3(t, duration, () => t.localScale, v => t.localScale = v, f => new Vector3(f.x, endValue, f.z));

		/// <summary>
		/// This stub ignores mode and always takes the shortest turn, unlike DOTween, where
		/// FastBeyond360 and the axis-add modes can turn past 360 degrees.
		/// </summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			DOTween.Add(t, duration, () => { Quaternion from = t.rotation, to = Quaternion.Euler(endValue); return p => t.rotation = Quaternion.Slerp(from, to, p); });
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			DOTween.Add(t, duration, () =>
			{
				Quaternion from = t.localRotation, to = Quaternion.Euler(endValue);
				if (mode == RotateMode.LocalAxisAdd) return p => t.localRotation = from * Quaternion.Euler(endValue * p);
				return p => t.localRotation = Quaternion.Slerp(from, to, p);
			});

		static Vector3 Jolt(float strength) =>
			new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * strength;

		/// <summary>Shakes around the start rotation, weaker towards the end when fadeOut, and returns to it.</summary>
		public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
			(Tweener)DOTween.Add(t, duration, () =>
			{
				Quaternion from = t.localRotation;
				return p => t.localRotation = p >= 1 ? from : from * Quaternion.Euler(Jolt(strength * (fadeOut ? 1 - p : 1)));
			}).SetEase(Ease.Linear);
		/// <summary>
		/// This stub ignores vibrato and randomness and takes a fresh random offset every frame,
		/// unlike DOTween, where vibrato sets how much the tween shakes.
		/// </summary>
		public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
			(Tweener)DOTween.Add(t, duration, () =>
			{
				Vector3 from = t.localScale;
				return p => t.localScale = p >= 1 ? from : from + Jolt(strength * (fadeOut ? 1 - p : 1));
			}).SetEase(Ease.Linear);

		public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
			V2(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, f => endValue);
		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) =>
			V2(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, f => new Vector2(endValue, f.y));
		public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
			V2(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, f => new Vector2(f.x, endValue));
		public static Tweener DOAnchorMin(this RectTransform t, Vector2 endValue, float duration) =>
			V2(t, duration, () => t.anchorMin, v => t.anchorMin = v, f => endValue);
		public static Tweener DOAnchorMax(this RectTransform t, Vector2 endValue, float duration) =>
			V2(t, duration, () => t.anchorMax, v => t.anchorMax = v, f => endValue);
		public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) =>
			V2(t, duration, () => t.sizeDelta, v => t.sizeDelta = v, f => endValue);

		static Tweener Tint(object target, float duration, Func<Color> get, Action<Color> set, Func<Color, Color> to) =>
			DOTween.Add(target, duration, () => { Color from = get(), end = to(from); return p => set(Color.Lerp(from, end, p)); });

		public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
			Tint(g, duration, () => g.color, c => g.color = c, f => new Color(f.r, f.g, f.b, endValue));
		public static Tweener DOFade(this Material m, float endValue, float duration) =>
			Tint(m, duration, () => m.color, c => m.color = c, f => new Color(f.r, f.g, f.b, endValue));
		public static Tweener DOColor(this Material m, Color endValue, float duration) =>
			Tint(m, duration, () => m.color, c => m.color = c, f => endValue);

		/// <summary>
		/// This stub ignores complete, so the tween stops where it is. In DOTween, complete set to
		/// true first jumps the tween to its end and fires OnComplete.
		/// </summary>
		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
	}
}
