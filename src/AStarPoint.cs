using UnityEngine;

/// <summary>
/// A node of the A* grid that Lua searches: its grid position, its tile object, the costs
/// (F = G + H) and the parent it was reached from, and whether it is an obstacle.
/// </summary>
public class AStarPoint
{
	public AStarPoint mParentPoint;
	public GameObject mGameObject;
	public float mF;
	public float mG;
	public float mH;
	public Vector2 mPosition;
	public int mPositionX;
	public int mPositionY;
	public Vector3 transformPosition;
	public bool mIsObstacle;

	public AStarPoint(int x, int y)
	{
		mPositionX = x;
		mPositionY = y;
		mPosition = new Vector2(x, y);
	}
}
