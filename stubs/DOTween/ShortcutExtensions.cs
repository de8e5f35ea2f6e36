// Stand-in for DOTween's shortcuts (DG.Tweening): the DO* extension methods the game calls, on the engine stand-in's
// Transform, UI and Material. Shakes and punches end where they started. Not the real package.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float F(float a, float b, float p) { return a + (b - a) * p; }
		static Color Alpha(Color c, float a) { c.a = a; return c; }
		/// <summary>
		/// DOTween moves the value randomly for the whole duration; these shakes and punches leave
		/// it untouched until the end, and they ignore strength, punch, vibrato, randomness and
		/// fadeOut.
		/// </summary>
		static Tweener Shake(Transform t, float duration, DOGetter<Vector3> getter, DOSetter<Vector3> setter)
		{
			return new Tweener(t, duration, () => { Vector3 start = getter(); return p => { if (p >= 1f) setter(start); }; });
		}

		/// <summary>
		/// snapping is ignored here, whereas DOTween rounds the values to whole numbers when it is
		/// true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return DOTween.To(t, () => t.position, v => t.position = v, endValue, duration, Vector3.LerpUnclamped); }
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) { return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Vector3.LerpUnclamped); }
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) { return DOTween.To(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, duration, F); }
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) { return DOTween.To(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration, F); }
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped); }
		public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }
		public static Tweener DOScaleY(this Transform t, float endValue, float duration) { return DOTween.To(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue, duration, F); }
		public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) { return Shake(t, duration, () => t.localPosition, v => t.localPosition = v); }
		public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10) { return Shake(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v); }
		public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness) { return Shake(t, duration, () => t.localScale, v => t.localScale = v); }
		public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) { return Shake(t, duration, () => t.localScale, v => t.localScale = v); }
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) { return Shake(t, duration, () => t.localScale, v => t.localScale = v); }
		public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) { return DOTween.To(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, Vector2.Lerp); }
		/// <summary>Completes this target's running tweens at once, OnComplete included.</summary>
		public static int DOComplete(this Component target) { return Tween.CompleteAll(target); }

		public static Tweener DOFade(this Graphic g, float endValue, float duration) { return DOTween.To(g, () => g.color.a, a => g.color = Alpha(g.color, a), endValue, duration, F); }
		public static Tweener DOColor(this Graphic g, Color endValue, float duration) { return DOTween.To(g, () => g.color, c => g.color = c, endValue, duration, Color.Lerp); }
		public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) { return DOTween.To(g, () => g.alpha, a => g.alpha = a, endValue, duration, F); }
		public static Tweener DOFade(this Material m, float endValue, float duration) { return DOTween.To(m, () => m.color.a, a => m.color = Alpha(m.color, a), endValue, duration, F); }
		public static Tweener DOValue(this Slider s, float endValue, float duration) { return DOTween.To(s, () => s.value, v => s.value = v, endValue, duration, F); }
		/// <summary>Types the text from the start; the whole text at the end.</summary>
		public static Tweener DOText(this Text t, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
		{
			// richTextEnabled and the scramble arguments are ignored, so rich-text tags are cut
			// part-way like plain characters, where DOTween keeps them whole when richTextEnabled
			// is true.
			return new Tweener(t, duration, () => p => t.text = endValue.Substring(0, (int)(endValue.Length * p)));
		}
		public static Tweener DOTimeScale(this Tween t, float endValue, float duration) { return DOTween.To(t, () => t.timeScale, s => t.timeScale = s, endValue, duration, F); }
	}
}
