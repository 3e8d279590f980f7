/*
 * Pairs an integer index with a Color32 pixel color.
 */
using UnityEngine;

public struct PixelInfo
{
	public int               index;
	public Color32           color;

	public PixelInfo(int _index, Color32 _color)
	{
		index = _index;
		color = _color;
	}
}
