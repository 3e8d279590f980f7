using UnityEngine;

/// <summary>
/// Stamps a smaller image, such as a logo or a QR code, into a corner of a larger one.
/// </summary>
public static class TextureCombine
{
	public enum WaterMarkCorner
	{
		uperLeft,
		lowerRight
	}

	/// <summary>
	/// Returns a new texture: baseTex with overlay alpha-blended into the corner, offset pixels in
	/// from the corner's two edges. baseTex itself is left as it is.
	/// </summary>
	public static Texture2D TextureOverlay(Texture2D baseTex, Texture2D overlay, WaterMarkCorner corner, Vector2 offset)
	{
		Texture2D result = new Texture2D(baseTex.width, baseTex.height, baseTex.format, false);
		result.SetPixels32(baseTex.GetPixels32());
		bool upperLeft = corner == WaterMarkCorner.uperLeft;
		// Texture rows count from the bottom.
		int left = upperLeft ? (int)offset.x : baseTex.width - overlay.width - (int)offset.x;
		int bottom = upperLeft ? baseTex.height - overlay.height - (int)offset.y : (int)offset.y;
		for (int y = 0; y < overlay.height; y++)
		{
			for (int x = 0; x < overlay.width; x++)
			{
				Color o = overlay.GetPixel(x, y);
				Color b = result.GetPixel(left + x, bottom + y);
				float k = 1 - o.a;
				result.SetPixel(left + x, bottom + y, new Color(o.r * o.a + b.r * k, o.g * o.a + b.g * k, o.b * o.a + b.b * k, o.a + b.a * k));
			}
		}
		result.Apply();
		return result;
	}
}
