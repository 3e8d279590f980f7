/*
 * Turns on the camera depth texture, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraDepth : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Camera cam = this.GetComponent<Camera>();
        cam.depthTextureMode = DepthTextureMode.Depth;
    }

}
