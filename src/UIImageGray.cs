using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out a UGUI Image and gives it back its own colour.
/// </summary>
public static class UIImageGray
{
	private static readonly Dictionary<Image, Color> ownColors = new Dictionary<Image, Color>();

	/// <summary>
	/// Sets the image to the luminance of its own colour (0.299 r + 0.587 g + 0.114 b), alpha kept.
	/// Calling it again on a grey image changes nothing.
	/// </summary>
	public static void SetUIGray(Image image)
	{
		if (!ownColors.ContainsKey(image))
		{
			ownColors[image] = image.color;
		}
		Color c = ownColors[image];
		float l = c.r * 0.299f + c.g * 0.587f + c.b * 0.114f;
		image.color = new Color(l, l, l, c.a);
	}

	public static void Recovery(Image image)
	{
		Color c;
		if (ownColors.TryGetValue(image, out c))
		{
			image.color = c;
			ownColors.Remove(image);
		}
	}
}
