/*
 * At start, in the editor as well, copies each vertex position of the MeshFilter's shared mesh
 * into UV channels: x and y go into uv2, and z goes into uv3 with y = 0. The shared mesh itself is
 * changed, and nothing happens without a MeshFilter.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkinVert : MonoBehaviour
{
    void Start()
    {
        MeshFilter mf = gameObject.GetComponent<MeshFilter>();
        if (mf)
        {
            Mesh me = mf.sharedMesh;
            Vector3[] verts = me.vertices;
            var uv0 = new Vector2[verts.Length];
            var uv1 = new Vector2[verts.Length];
            for (int i = 0; i < verts.Length; i++)
            {
                uv0[i].x = verts[i].x;
                uv0[i].y = verts[i].y;
                uv1[i].x = verts[i].z;
                uv1[i].y = 0;
            }
            me.uv2 = uv0;
            me.uv3 = uv1;
        }
    }

    void Update()
    {

    }
}
