/*
 * Keeps a camera inside a box set by this transform and the Zone size, checking it every Update
 * and after each MoveCamera, also in edit mode. The camera's offset is taken in the box's local
 * axes, clamped per axis to half the size, and written back only if a clamp happened. The X width
 * shrinks on screens wider than 16:9.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraZone : MonoBehaviour {
    public Vector3 Zone;
    public Camera camera;
    public bool Enabled;
    public bool Reset;

    Transform trans;
    float dist;
    void Start () {
        trans = this.transform;
    }

    void Update () {
        if (camera == null) {
            return;
        }

        if (!Enabled) {
            return;
        }

        // One-shot switch: it is cleared, then the box snaps to the camera's pose.
        if (Reset) {
            Reset = false;
            ResetZone();
        }

        VerifyCameraPos();
    }

    public void MoveCamera (float x, float y, float z) {
        Vector3 pos = camera.transform.position - this.transform.position;
        
        // MultiplyVector ignores translation, so the box position is subtracted first and only
        // rotation and scale are undone.
        pos = this.transform.worldToLocalMatrix.MultiplyVector(pos);

        pos.x += x;
        pos.y += y;
        pos.z += z;
        pos = this.transform.localToWorldMatrix.MultiplyVector(pos);
        camera.transform.position = this.transform.position + pos;

        VerifyCameraPos();
    }

    void VerifyCameraPos () {
        //当相机受3D世界限制时，如果屏幕宽度变化，活动区域XZ应做相应变化
        float adjust = UnityEngine.Screen.width - UnityEngine.Screen.height * 1920 / 1080;
        dist = adjust * 0.015f;
        Vector3 pos;
        pos = camera.transform.position - this.transform.position;

        pos = this.transform.worldToLocalMatrix.MultiplyVector(pos);

        bool clamped = false;

        float x = Mathf.Max(Zone.x - dist, 0);
        if (pos.x < -x * 0.5f || pos.x > x * 0.5f) {
            clamped = true;
            pos.x = Mathf.Clamp(pos.x, -x * 0.5f, x * 0.5f);
        }

        if (pos.y < -Zone.y * 0.5f || pos.y > Zone.y * 0.5f) {
            clamped = true;
            pos.y = Mathf.Clamp(pos.y, -Zone.y * 0.5f, Zone.y * 0.5f);
        }

        if (pos.z < -Zone.z * 0.5f || pos.z > Zone.z * 0.5f) {
            clamped = true;
            pos.z = Mathf.Clamp(pos.z, -Zone.z * 0.5f, Zone.z * 0.5f);
        }

        if (clamped) {
            pos = this.transform.localToWorldMatrix.MultiplyVector(pos);
            camera.transform.position = this.transform.position + pos;
        }
    }

    void ResetZone () {
        transform.position = camera.transform.position;
        transform.rotation = camera.transform.rotation;
        transform.localScale = Vector3.one;
    }

    void OnDrawGizmos () {
        Gizmos.color = Color.red;
        var mat = new Matrix4x4();
        mat.SetTRS(transform.position, transform.rotation, transform.localScale);
        Gizmos.matrix = mat;
        Gizmos.DrawWireCube(Vector3.zero, Zone);
        Gizmos.color = Color.yellow;
        Vector3 zone = Zone;
        zone.x -= dist;
        Gizmos.DrawWireCube(Vector3.zero, zone);
    }
}
