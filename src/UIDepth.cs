/*
 * At start, sets the sorting order of renderers on this object and its children to order.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {
    public int order;
	// Use this for initialization
	void Start () {
        Renderer[] list = GetComponentsInChildren<Renderer>();
        foreach (var item in list)
        {
            item.sortingOrder = order;
        }
	}
	
}
