/*
 * On a mouse click, passes this object's x and y position, truncated to whole numbers, to
 * FindPath.
 */
using UnityEngine;

public class Cube : MonoBehaviour {

    public delegate void VoidDelegate(int x, int y);
    public VoidDelegate FindPath;

    void OnMouseDown()
    {
        if (FindPath !=null)
        {
            FindPath((int)transform.position.x, (int)transform.position.y);
        }
    }
}
