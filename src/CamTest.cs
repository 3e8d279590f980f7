/*
 * Debug helper that shrinks a scene object named "_followTarget" and tints it red, then draws
 * gizmo lines between that target and this object; the event allows extra drawing.
 */
using UnityEngine;
using System;

public class CamTest:MonoBehaviour
{

    private Transform _followTarget;

    private float _distance;

    private float _height ;


    public event Action onDrawGizmos;

    /// <summary>
    /// The scene must hold an object with that name and a MeshRenderer, or these lookups fail.
    /// </summary>
    void Awake()
    {
        GameObject target = GameObject.Find("_followTarget");

        target.GetComponent<MeshRenderer>().material.color = Color.red;

        _followTarget = target.transform;

        _followTarget.transform.localScale = Vector3.one*0.1f;
    }

    public void SetCameraPosParam(float d, float h)
    {
        _distance = d;
        _height = h;
    }

    void OnDrawGizmos()
    {
        // Awake has not run outside play mode, so there is no target to draw from.
        if (_followTarget == null)
        {
            return;
        }
        Gizmos.color = Color.red;

        Vector3 a = _followTarget.position;
        // Red triangle: with the target at the origin facing +z, distance 5 and height 2, b is
        // (0,0,5) and c is (0,2,5); the height is an absolute y.
        Vector3 b = _followTarget.position + _followTarget.forward * _distance;
        Vector3 c = b;
        c.y = _height;

        Gizmos.DrawLine(a,b);
        Gizmos.DrawLine(b,c);
        Gizmos.DrawLine(c,a);

        Gizmos.color = Color.green;

        Vector3 offset = (transform.position - _followTarget.position);

        // Green lines go from the target to this object's point at the target's height, up to this
        // object, then along its forward for the target distance.
        c = transform.position;
        b = c;
        b.y = _followTarget.position.y;

        Gizmos.DrawLine(a,b);
        Gizmos.DrawLine(b,c);
        Gizmos.DrawLine(c,c+transform.forward*offset.magnitude);

        if (onDrawGizmos != null)
        {
            onDrawGizmos();
        }
    }


}
