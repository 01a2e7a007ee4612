using UnityEngine;

namespace Utils {
	public static class Easing {
		public enum EaseType {
			Lerp,
			OutSine
		}

		/// <summary>
		/// Moves from "from" to "to" as t goes from 0 to 1. t is not clamped.
		/// </summary>
		public static float Ease(EaseType type, float from, float to, float t) {
			switch (type) {
			case EaseType.OutSine:
				return from + (to - from) * Mathf.Sin(t * Mathf.PI / 2f);
			default:
				return from + (to - from) * t;
			}
		}
	}
}
