// Stand-in for DOTween's TweenSettingsExtensions and ShortcutExtensions (the shortcuts the project uses).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener On(Tweener t, object target) { t.target = target; return t; }
		public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration) { return On(DOTween.To(() => tr.position, v => tr.position = v, endValue, duration), tr); }
		public static Tweener DOMoveX(this Transform tr, float endValue, float duration) { return On(DOTween.To(() => tr.position.x, v => tr.position = new Vector3(v, tr.position.y, tr.position.z), endValue, duration), tr); }
		public static Tweener DOMoveY(this Transform tr, float endValue, float duration) { return On(DOTween.To(() => tr.position.y, v => tr.position = new Vector3(tr.position.x, v, tr.position.z), endValue, duration), tr); }
		/// <summary>
		/// Unlike DOTween's DORotate, which also takes a RotateMode, this stub has no mode and
		/// slerps straight to the target rotation.
		/// </summary>
		public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration) { return On(DOTween.To(() => tr.rotation, v => tr.rotation = v, Quaternion.Euler(endValue), duration), tr); }
		public static Tweener DOLocalRotate(this Transform tr, Vector3 endValue, float duration) { return On(DOTween.To(() => tr.localRotation, v => tr.localRotation = v, Quaternion.Euler(endValue), duration), tr); }
		public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration) { return On(DOTween.To(() => tr.localScale, v => tr.localScale = v, endValue, duration), tr); }
		public static Tweener DOScale(this Transform tr, float endValue, float duration) { return DOScale(tr, Vector3.one * endValue, duration); }
		public static Tweener DOScaleY(this Transform tr, float endValue, float duration) { return On(DOTween.To(() => tr.localScale.y, v => tr.localScale = new Vector3(tr.localScale.x, v, tr.localScale.z), endValue, duration), tr); }
		public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) { return On(DOTween.To(() => g.alpha, v => g.alpha = v, endValue, duration), g); }
		public static Tweener DOFade(this Graphic g, float endValue, float duration) { return On(DOTween.To(() => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), endValue, duration), g); }
		public static Tweener DOFillAmount(this Image img, float endValue, float duration) { return On(DOTween.To(() => img.fillAmount, v => img.fillAmount = v, Mathf.Clamp01(endValue), duration), img); }
		public static Tweener DOValue(this Slider s, float endValue, float duration) { return On(DOTween.To(() => s.value, v => s.value = v, endValue, duration), s); }
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}
}
