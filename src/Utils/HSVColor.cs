/*
 * Holds a color as hue, saturation, value and alpha, each kept in 0..1 by the constructor and
 * setters, and converts to and from Unity's Color. ToColor splits the hue circle into six sectors
 * and blends the channels inside one sector. FromColor does the reverse: it picks the hue sector
 * from whichever RGB channel is largest, and it writes the fields directly rather than through the
 * clamping setters.
 */
using System;
using UnityEngine;

namespace Utils {

	/// <summary>
	/// Helper for working in HSV in unity
	/// </summary>
	public class HSVColor {
		private float h;
		private float s;
		private float v;
		private float a;


		private const float ONE_SIXTH = 1.0f / 6.0f;
		private const float ONE_THIRD = 1.0f / 3.0f;

		public float hue {
			get {
				return h;
			}
			set {
				h = Mathf.Clamp(value, 0.0f, 1.0f);
			}
		}
		public float saturation {
			get {
				return s;
			}
			set {
				s = Mathf.Clamp(value, 0.0f, 1.0f);
			}
		}
		public float value {
			get {
				return v;
			}
			set {
				v = Mathf.Clamp(value, 0.0f, 1.0f);
			}
		}
		public float alpha {
			get {
				return a;
			}
			set {
				a = Mathf.Clamp(value, 0.0f, 1.0f);
			}
		}

		public HSVColor() : this(0.0f, 0.0f, 0.0f, 1.0f) { }

		public HSVColor(float hue, float saturation, float brightness, float alpha = 1.0f) {
			h = Mathf.Clamp(hue, 0.0f, 1.0f);
			s = Mathf.Clamp(saturation, 0.0f, 1.0f);
			v = Mathf.Clamp(brightness, 0.0f, 1.0f);
			a = Mathf.Clamp(alpha, 0.0f, 1.0f);
		}

		public Color ToColor() {
			float r, g, b;
			// With no saturation the color is grey: every channel equals the value and the hue is
			// ignored.
			if (s == 0) {
				r = v;
				g = v;
				b = v;
				return new Color(r, g, b, a);
			}

			// Scales hue to six sectors, for example h=0.25 gives i=1 and f=0.5. At h=1, i is 6,
			// and i%6 below wraps it back to sector 0, which is red.
			int i = Mathf.FloorToInt(h * 6.0f);
			float f = h * 6.0f - i;
			// p is the lowest channel, q falls from v toward p as f goes from 0 to 1, and t rises
			// from p toward v.
			float p = v * (1.0f - s);
			float q = v * (1.0f - s * f);
			float t = v * (1.0f - s * (1.0f - f));

			switch (i % 6) {
			case 0:
				r = v;
				g = t;
				b = p;
				break;
			case 1:
				r = q;
				g = v;
				b = p;
				break;
			case 2:
				r = p;
				g = v;
				b = t;
				break;
			case 3:
				r = p;
				g = q;
				b = v;
				break;
			case 4:
				r = t;
				g = p;
				b = v;
				break;
			case 5:
			default:
				r = v;
				g = p;
				b = q;
				break;

			}

			Color returnValue = Color.white;
			try {
				returnValue = new Color(r, g, b, a);
			}
			catch (ArgumentException e) {
				throw new ArgumentException("Could not convert ( " + h + " " + s + " " + v + " ) to ( " + r + " " + g + " " + b + " )" + "\n" + e);
			}

			return returnValue;
		}

		public static HSVColor FromColor(Color color) {
			HSVColor ret = new HSVColor();
			ret.a = color.a;

			float r = color.r;
			float g = color.g;
			float b = color.b;

			float max = Mathf.Max(r, Mathf.Max(g, b));
			float min = Mathf.Min(r, Mathf.Min(g, b));

			float dif = max - min;

			ret.v = max;

			// When max equals min the color is grey; max of 0 also keeps the division by max below
			// from dividing by zero.
			if (max == min || max == 0) {
				ret.h = 0;
				ret.s = 0;
				return ret;
			}

			ret.s = dif / max;

			// Example: r=1, g=0, b=0.5 gives dif=1 and h=-0.5, and since g<b, adding 6 gives 5.5,
			// which is 0.9167 after the divide by 6.
			if (max == r) {
				float h = (g - b) / dif;
				ret.h = h + (g < b ? 6 : 0);
			}
			else if (max == g) {
				float h = (b - r) / dif;
				ret.h = h + 2;
			}
			else {
				float h = (r - g) / dif;
				ret.h = h + 4;
			}

			// Sector offsets 0, 2 and 4 put the hue in the range 0..6, so dividing by 6 brings it
			// back to 0..1.
			ret.h /= 6;
			return ret;
		}

		public override string ToString() {
			return "[HSVColor: h=" + h + " s=" + s + " v=" + v + "]";
		}
	}
}
