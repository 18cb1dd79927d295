// Stand-in for DOTween (DG.Tweening): tweens on transforms and tk2d sprites, driven by the engine's frame step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease {
		Linear,
		InOutExpo,
		OutElastic,
	}

	public enum LoopType {
		Restart,
		Yoyo,
	}

	public class Tween {
		internal object target;
		internal Func<float[]> getter;
		internal Action<float[]> setter;
		internal float[] start;
		internal float[] end;
		internal float duration;
		internal float elapsed;
		internal bool relative;
		internal int loops = 1;
		internal LoopType loop_type;
		/// <summary>
		/// ease starts as Linear, the enum's first value; DOTween's own default ease is OutQuad.
		/// </summary>
		internal Ease ease;
		internal TweenCallback on_complete;

		public Tween SetRelative (bool relative = true) {
			this.relative = relative;
			return this;
		}

		/// <summary>
		/// A loops value of -1 is not infinite here, unlike DOTween: duration * loops turns
		/// negative, so the tween ends on its first tick.
		/// </summary>
		public Tween SetLoops (int loops, LoopType loop_type = LoopType.Restart) {
			this.loops = loops;
			this.loop_type = loop_type;
			return this;
		}

		public Tween SetEase (Ease ease) {
			this.ease = ease;
			return this;
		}

		public Tween OnComplete (TweenCallback action) {
			on_complete = action;
			return this;
		}

		// Reads its start value on its first run; returns true once the last loop is done.
		internal bool Advance (float dt) {
			if (start == null) {
				start = getter ();
				if (relative) {
					for (int i = 0; i < end.Length; i++) {
						end[i] += start[i];
					}
				}
			}
			elapsed += dt;
			bool done = elapsed >= duration * loops - 1e-5f;
			int loop = done ? loops - 1 : (int)(elapsed / duration);
			float t = done ? 1 : (elapsed - loop * duration) / duration;
			if (loop_type == LoopType.Yoyo && loop % 2 == 1) {
				t = 1 - t;
			}
			float k = Evaluate (t);
			float[] value = new float[end.Length];
			for (int i = 0; i < value.Length; i++) {
				value[i] = start[i] + (end[i] - start[i]) * k;
			}
			setter (value);
			return done;
		}

		float Evaluate (float t) {
			if (ease == Ease.InOutExpo) {
				if (t <= 0 || t >= 1) {
					return t;
				}
				return t < 0.5f ? (float)Math.Pow (2, 20 * t - 10) / 2 : (2 - (float)Math.Pow (2, -20 * t + 10)) / 2;
			}
			if (ease == Ease.OutElastic) {
				if (t <= 0 || t >= 1) {
					return t;
				}
				return (float)(Math.Pow (2, -10 * t) * Math.Sin ((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
			}
			return t;
		}
	}

	public class Tweener : Tween {
	}

	public static class DOTween {
		static List<Tween> tweens = new List<Tween> ();

		internal static Tweener Add (object target, Func<float[]> getter, Action<float[]> setter, float[] end, float duration) {
			Tweener t = new Tweener { target = target, getter = getter, setter = setter, end = end, duration = duration };
			tweens.Add (t);
			return t;
		}

		/// <summary>
		/// The complete argument is ignored and every tween stops where it stands. DOTween given
		/// true first sends each tween to its end and fires its callbacks.
		/// </summary>
		public static int KillAll (bool complete = false) {
			int count = tweens.Count;
			tweens.Clear ();
			return count;
		}

		internal static int Kill (object target) {
			return tweens.RemoveAll (t => t.target == target);
		}

		internal static void Tick (float dt) {
			foreach (Tween t in tweens.ToArray ()) {
				if (!tweens.Contains (t)) {
					continue;
				}
				if (t.target is UnityEngine.Object o && o == null) {
					tweens.Remove (t);
				} else if (t.Advance (dt)) {
					tweens.Remove (t);
					t.on_complete?.Invoke ();
				}
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOMoveX (this Transform target, float x, float duration) {
			return DOTween.Add (target, () => new[] { target.position.x }, v => target.SetX (v[0]), new[] { x }, duration);
		}

		public static Tweener DOLocalMoveX (this Transform target, float x, float duration) {
			return DOTween.Add (target, () => new[] { target.localPosition.x }, v => target.localPosition = new Vector3 (v[0], target.localPosition.y, target.localPosition.z), new[] { x }, duration);
		}

		public static Tweener DOLocalMoveY (this Transform target, float y, float duration) {
			return DOTween.Add (target, () => new[] { target.localPosition.y }, v => target.localPosition = new Vector3 (target.localPosition.x, v[0], target.localPosition.z), new[] { y }, duration);
		}

		public static Tweener DOScale (this Transform target, float scale, float duration) {
			return DOTween.Add (target, () => new[] { target.localScale.x, target.localScale.y, target.localScale.z }, v => target.localScale = new Vector3 (v[0], v[1], v[2]), new[] { scale, scale, scale }, duration);
		}

		public static Tweener DOFade (this tk2dBaseSprite target, float alpha, float duration) {
			return DOTween.Add (target, () => new[] { target.color.a }, v => target.SetAlpha (v[0]), new[] { alpha }, duration);
		}

		public static Tweener DOColor (this tk2dBaseSprite target, Color color, float duration) {
			return DOTween.Add (target, () => new[] { target.color.r, target.color.g, target.color.b, target.color.a }, v => target.color = new Color (v[0], v[1], v[2], v[3]), new[] { color.r, color.g, color.b, color.a }, duration);
		}

		// Kills the tweens started on this object; a killed tween stops where it is.
		public static int DOKill (this Component target, bool complete = false) {
			return DOTween.Kill (target);
		}

		static void SetX (this Transform t, float x) {
			Vector3 p = t.position;
			t.position = new Vector3 (x, p.y, p.z);
		}

		static void SetAlpha (this tk2dBaseSprite sprite, float alpha) {
			Color c = sprite.color;
			c.a = alpha;
			sprite.color = c;
		}
	}
}
