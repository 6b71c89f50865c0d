using UnityEngine;

public class AspectRatio {

	// The ratio reduced by the greatest common divisor, e.g. 1080x1920 gives (9, 16).
	public static Vector2 GetAspectRatio(int x, int y)
	{
		int a = x, b = y;
		while (b != 0)
		{
			int r = a % b;
			a = b;
			b = r;
		}
		return new Vector2(x / a, y / a);
	}
}
