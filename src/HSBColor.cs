/*
 * Converts hue, saturation and brightness to an opaque RGB Color using the six-sector HSV formula.
 */
using UnityEngine;

namespace Ralvelia
{
	public class HSBColor
	{
		// hue, saturation and brightness in 0..1 to an opaque Color
		public static Color ConvertToColor(float h, float s, float b)
		{
			// Hue wraps around: 1.25 acts as 0.25, giving sector 1.5, case 1, and (q, b, p).
			float sector = (h - (float)System.Math.Floor(h)) * 6f;
			int i = (int)sector % 6;
			float f = sector - (int)sector;
			float p = b * (1f - s);
			float q = b * (1f - s * f);
			float t = b * (1f - s * (1f - f));
			switch (i)
			{
			case 0: return new Color(b, t, p);
			case 1: return new Color(q, b, p);
			case 2: return new Color(p, b, t);
			case 3: return new Color(p, q, b);
			case 4: return new Color(t, p, b);
			default: return new Color(b, p, q);
			}
		}
	}
}
