/*
 * Copies this object's skinned mesh vertex positions into extra UV channels; it runs at start, in
 * edit mode, or from the Test menu, and does nothing without a SkinnedMeshRenderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VertToUV : MonoBehaviour {

	// Use this for initialization
    [ContextMenu("Test")]
	void Start () {
        SkinnedMeshRenderer smr = gameObject.GetComponent<SkinnedMeshRenderer>();
        if (smr)
        {
            Mesh mesh = smr.sharedMesh;
            Vector3[] vertices = mesh.vertices;
            Vector2[] uv = new Vector2[vertices.Length];
            Vector2[] uv2 = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                uv[i].x = vertices[i].x;
                uv[i].y = vertices[i].y;
                uv2[i].x = vertices[i].z;
                uv2[i].y = 0;


            }
            // Writing through sharedMesh changes the mesh asset for every renderer using it: local
            // uv (x, y) becomes uv2, and local uv2 (z, 0) becomes uv3.
            mesh.uv2 = uv;
            mesh.uv3 = uv2;
        }
	}
	
	
}
