// Stand-in for the DG.Tweening tween library: tweens from the current value to the one given,
// advanced each frame by one hidden behaviour that lives through level loads.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();

	public enum RotateMode { Fast }

	public class Tweener {
		internal Object target;
		internal float duration, elapsed;
		internal System.Action<float> apply;
		internal TweenCallback onComplete;

		public Tweener OnComplete(TweenCallback action) {
			onComplete = action;
			return this;
		}

		internal void Complete() {
			apply(1f);
			if (onComplete != null) onComplete();
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOFade(this AudioSource target, float endValue, float duration) {
			// The start value is read when the call is made; DOTween reads it when the tween first
			// plays.
			float start = target.volume;
			return TweenRunner.Add(target, duration, t => target.volume = Mathf.Lerp(start, endValue, t));
		}

		/// <summary>
		/// Turns the shortest way.
		/// </summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) {
			Quaternion start = target.localRotation, end = Quaternion.Euler(endValue);
			return TweenRunner.Add(target, duration, t => target.localRotation = Quaternion.Slerp(start, end, t));
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) {
			float start = target.localPosition.y;
			return TweenRunner.Add(target, duration, t => target.localPosition = new Vector3(target.localPosition.x, Mathf.Lerp(start, endValue, t), target.localPosition.z));
		}

		/// <summary>
		/// Ends the target's tweens, setting their end values first when complete is true.
		/// </summary>
		public static void DOKill(this Component target, bool complete = false) {
			foreach (Tweener tween in TweenRunner.tweens.ToArray()) {
				if ((object)tween.target != target) continue;
				TweenRunner.tweens.Remove(tween);
				if (complete) tween.Complete();
			}
		}
	}

	class TweenRunner : MonoBehaviour {
		internal static List<Tweener> tweens = new List<Tweener>();
		static TweenRunner runner;

		internal static Tweener Add(Object target, float duration, System.Action<float> apply) {
			if (runner == null) {
				var holder = new GameObject("[DOTween]");
				DontDestroyOnLoad(holder);
				runner = holder.AddComponent<TweenRunner>();
			}
			var tween = new Tweener { target = target, duration = duration, apply = apply };
			tweens.Add(tween);
			return tween;
		}

		void Update() {
			foreach (Tweener tween in tweens.ToArray()) {
				if (tween.target == null) {
					tweens.Remove(tween);
					continue;
				}
				tween.elapsed += Time.deltaTime;
				if (tween.elapsed < tween.duration) {
					// Progress here is linear; DOTween applies its default ease, OutQuad, unless
					// another is set.
					tween.apply(tween.elapsed / tween.duration);
					continue;
				}
				tweens.Remove(tween);
				tween.Complete();
			}
		}
	}
}
