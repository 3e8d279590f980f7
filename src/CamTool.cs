using UnityEngine;

public class CamTool : MonoBehaviour
{
    public float dis;

    public Vector3 rota;

    public Transform target;

    private Quaternion q;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        // The position follows the target's rotation plus the rota offset. LateUpdate runs after
        // targets move in Update.
        Vector3 v = target.eulerAngles;
        v += rota;
        q.eulerAngles = v;
        transform.position = target.position + q * Vector3.forward * dis;
        transform.LookAt(target);
    }
}
