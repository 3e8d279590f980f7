/*
 * Merges part meshes onto an existing body's skeleton, producing one skinned renderer on the
 * "SkinnedAvatar" child. CombineParts rebuilds each part mesh with at most one blend shape
 * applied, and replaces its bind poses with the body renderer's bind poses for bones of the same
 * name. It then combines the rebuilt meshes, looking up bones by name under the given root.
 * EnsureAvatarRenderer, called first by CombineParts, also re-adds the SkinVert and VertToUV
 * components. ClearParts removes those components and empties the renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinnedMeshCombine : MonoBehaviour
{
    /// <summary>
    /// Cached by EnsureAvatarRenderer; null until the first CombineParts call, because Start does
    /// nothing.
    /// </summary>
    private SkinnedMeshRenderer mSkinnedAvatarRenderer;

    void Start()
    {
    }

    public SkinnedMeshRenderer SkinnedAvatarRenderer { get { return mSkinnedAvatarRenderer; } }

    /// <summary>
    /// Find-or-create of the avatar child and its renderer. The layer is synced from this object on
    /// every call. Shadows are disabled only on a renderer added by AddComponent, not on one
    /// created with the GameObject.
    /// </summary>
    private SkinnedMeshRenderer EnsureAvatarRenderer()
    {
        Transform avatarTrans = transform.Find("SkinnedAvatar");
        if (avatarTrans == null)
        {
            GameObject avatarGameObj = new GameObject("SkinnedAvatar", typeof(SkinnedMeshRenderer));
            avatarGameObj.transform.SetParent(transform, false);
            avatarTrans = avatarGameObj.transform;
        }
        avatarTrans.gameObject.layer = transform.gameObject.layer;
        SkinnedMeshRenderer avatarRenderer = avatarTrans.GetComponent<SkinnedMeshRenderer>();
        if (avatarRenderer == null)
        {
            avatarRenderer = avatarTrans.gameObject.AddComponent<SkinnedMeshRenderer>();
            avatarRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            avatarRenderer.receiveShadows = false;
        }
        mSkinnedAvatarRenderer = avatarRenderer;

        // 为了解决 頂点數超過範圍將不會渲染的限制 將頂點法線掛底圖 然後安法線投射UV重新計算頂點
        SkinVert sv = avatarTrans.gameObject.GetComponent<SkinVert>();
        // Destroy takes effect at the end of the frame, so the old and new components briefly
        // coexist; the fresh SkinVert runs its Start again on the current mesh.
        if (sv != null)
        {
            GameObject.Destroy(sv);
        }
        avatarTrans.gameObject.AddComponent<SkinVert>();

        VertToUV vtuv = avatarTrans.gameObject.GetComponent<VertToUV>();
        if (vtuv != null)
        {
            GameObject.Destroy(vtuv);
        }
        avatarTrans.gameObject.AddComponent<VertToUV>();

        return avatarRenderer;
    }

    /// <summary>
    /// 清理模型創建的網格
    /// </summary>
    public void ClearParts()
    {
        // Each helper component and the renderer's state is removed only if present. The mesh is
        // detached before it is destroyed, so the renderer never refers to a destroyed mesh.
        Transform avatarTrans = transform.Find("SkinnedAvatar");
        if (avatarTrans != null)
        {
            SkinVert sv = avatarTrans.gameObject.GetComponent<SkinVert>();
            if (sv != null)
            {
                GameObject.Destroy(sv);
            }

            VertToUV vtuv = avatarTrans.gameObject.GetComponent<VertToUV>();
            if (vtuv != null)
            {
                GameObject.Destroy(vtuv);
            }

            SkinnedMeshRenderer avatarRenderer = avatarTrans.GetComponent<SkinnedMeshRenderer>();
            if (avatarRenderer != null)
            {
                if (avatarRenderer.bones != null)
                {
                    avatarRenderer.bones = null;
                }
                if (avatarRenderer.sharedMaterials != null)
                {
                    avatarRenderer.materials = new Material[0];
                }
                if (avatarRenderer.sharedMesh != null)
                {
                    Mesh mesh = avatarRenderer.sharedMesh;
                    avatarRenderer.sharedMesh = null;
                    Object.Destroy(mesh);
                }
            }
        }
    }

    /// <param name="root">旧的骨骼根节点 -> Role/Root/..children..</param>
    /// <param name="main">旧的模型SkinMeshRenderer</param>
    /// <param name="parts">需要叠加的模型</param>
    public void CombineParts(Transform root, Transform main, Transform[] parts, int[] blendShapeIndex)
    {
        // root is searched by name for bone transforms, and main supplies the reference bone order
        // and bind poses, so main must carry a SkinnedMeshRenderer with a mesh. blendShapeIndex[i]
        // picks the shape applied to every renderer under parts[i].
        SkinnedMeshRenderer avatarRenderer = EnsureAvatarRenderer();
        var combineMats = new List<Material>(5);

        SkinnedMeshRenderer mainSmr = main.GetComponent<SkinnedMeshRenderer>();
        Transform[] allBones = root.GetComponentsInChildren<Transform>();
        int allBonesLength = allBones.Length;
        Matrix4x4[] mainBindPoses = mainSmr.sharedMesh.bindposes;
        Dictionary<string, Transform> allBoneMap = new Dictionary<string, Transform>(allBonesLength);
        for (int i = 0; i < allBonesLength; ++i)
        {
            // bone name must not be repeated
            string boneName = allBones[i].name;
            // With a repeated name the indexer keeps the last transform in hierarchy order.
            allBoneMap[boneName] = allBones[i];
        }

        Transform[] mainBones = mainSmr.bones;
        int mainBoneLen = mainBones.Length;
        Dictionary<string, int> mainBonesMap = new Dictionary<string, int>(mainBoneLen);
        for (int k = 0; k < mainBoneLen; ++k)
        {
            var boneName = mainBones[k].name;
            // Maps each body bone name to its index in main's bones, which is assumed to match its
            // index in mainBindPoses.
            mainBonesMap[boneName] = k;
        }

        List<Transform> combineBones = new List<Transform>(128);
        List<CombineInstance> combineInstance = new List<CombineInstance>(16);
        List<Mesh> partMeshes = new List<Mesh>();
        for (int i = 0; i < parts.Length; ++i)
        {
            Transform part = parts[i];
            SkinnedMeshRenderer[] srcSmrs = part.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var srcSmr in srcSmrs)
            {
                Mesh originMesh = srcSmr.sharedMesh;
                // Every part mesh is rebuilt, even without blend shapes, because its bind poses
                // are replaced below.
                Mesh srcMesh = new Mesh();
                partMeshes.Add(srcMesh);
                int vertexCount = originMesh.vertexCount;
                var verticesOffset = new Vector3[vertexCount];
                var normalsOffset = new Vector3[vertexCount];
                var tangentsOffset = new Vector3[vertexCount];
                var fixTangents = new Vector4[vertexCount];
                var fixUVs = new Vector2[vertexCount];
                {
                    // A shorter index array gives -1 for the remaining parts, and an index outside
                    // the mesh's shape range applies nothing. With blendShapeIndex = {2} and three
                    // parts, part 0 applies shape 2 at full strength, and parts 1 and 2 keep zero
                    // offsets.
                    int step = blendShapeIndex.Length > i ? blendShapeIndex[i] : -1;
                    if (step >= 0 && step < originMesh.blendShapeCount)
                    {
                        originMesh.GetBlendShapeFrameVertices(step, 0, verticesOffset, normalsOffset, tangentsOffset);
                    }
                }// 合并不同服装的改变影响

                var tempToVector4 = new Vector4();
                #region mesh
                var originVertices = originMesh.vertices;
                var originNormals = originMesh.normals;
                var originTangents = originMesh.tangents;
                var originUVs = originMesh.uv;
                // Normals, tangents and UVs are copied only when the part's mesh has them.
                for (int v = 0; v < vertexCount; ++v)
                {
                    verticesOffset[v] += originVertices[v];
                    if (originNormals.Length > 0) normalsOffset[v] += originNormals[v];
                    // Widening the Vector3 tangent delta gives w = 0, so the original tangent's
                    // handedness in w is kept.
                    tempToVector4 = tangentsOffset[v];
                    if (originTangents.Length > 0) fixTangents[v] = originTangents[v] + tempToVector4;
                    if (originUVs.Length > 0) fixUVs[v] = originUVs[v];
                }
                srcMesh.vertices = verticesOffset;
                if (originNormals.Length > 0) srcMesh.normals = normalsOffset;
                if (originTangents.Length > 0) srcMesh.tangents = fixTangents;
                if (originUVs.Length > 0) srcMesh.uv = fixUVs;
                #endregion

                // The index format is set before the indices, so meshes with more than 65535
                // vertices keep 32-bit indices. Bone weights and colors are copied unchanged.
                srcMesh.indexFormat = originMesh.indexFormat;
                srcMesh.boneWeights = originMesh.boneWeights;
                srcMesh.colors = originMesh.colors;
                #region BINDPOSE
                Transform[] srcBones = srcSmr.bones;
                // srcBones is indexed by bind-pose position, so the renderer's bone list must be
                // at least as long as the mesh's bind poses.
                int srcBonesLen = originMesh.bindposes.Length;
                var myBindposes = new Matrix4x4[srcBonesLen];
                for (int k = 0; k < srcBonesLen; ++k)
                {
                    // The part's own bind pose is the default and stays whenever the bone is
                    // missing from the skeleton or from main's bones. Otherwise the body's bind
                    // pose for that bone name replaces it.
                    myBindposes[k] = originMesh.bindposes[k];
                    var boneName = srcBones[k].name;
                    if (!allBoneMap.ContainsKey(boneName))
                    {
                        Debug.LogError(part.name + " bone not found， " + boneName + ", body = " + root.name);
                        continue;
                    }
                    if (!mainBonesMap.ContainsKey(boneName))
                    {
                        Debug.LogError(part.name + " Skinned Bone not found， " + boneName + ", body = " + root.name);
                        continue;
                    }
                    var id = mainBonesMap[boneName];
                    myBindposes[k] = mainBindPoses[id];
                }
                srcMesh.bindposes = myBindposes;
                #endregion

                srcMesh.subMeshCount = originMesh.subMeshCount;
                for (int j = 0; j < originMesh.subMeshCount; ++j)
                {
                    srcMesh.SetTriangles(originMesh.GetTriangles(j), j);
                    srcMesh.SetIndices(originMesh.GetIndices(j), originMesh.GetTopology(j), j);

                    // The bone list is appended once per sub-mesh instance, keeping bone order
                    // aligned with the instances; 2 sub-meshes with 40 bones add 80 entries.
                    for (int k = 0; k < srcBones.Length; ++k)
                    {
                        string boneName = srcBones[k].name;
                        if (allBoneMap.ContainsKey(boneName))
                        {
                            combineBones.Add(allBoneMap[boneName]);
                        }
                        else
                        {
                            Debug.LogError("Part Mesh Error, Bone Not Found:" + boneName);
                            // The part's own bone keeps the place, so later bone indices stay aligned.
                            combineBones.Add(srcBones[k]);
                        }
                    }

                    CombineInstance ci = new CombineInstance { mesh = srcMesh, subMeshIndex = j };
                    combineInstance.Add(ci);
                }
                // Materials follow the same per-renderer order as the sub-mesh instances, so with
                // one material per sub-mesh each merged sub-mesh keeps its material.
                combineMats.AddRange(srcSmr.sharedMaterials);
            }
        }

        // The previous combined mesh is destroyed before its replacement is assigned, so repeated
        // calls do not accumulate meshes.
        if (avatarRenderer.sharedMesh != null)
        {
            Object.Destroy(avatarRenderer.sharedMesh);
        }

        avatarRenderer.bones = combineBones.ToArray();
        avatarRenderer.sharedMesh = new Mesh();
        // Sub-meshes stay separate to line up with the materials. useMatrices false merges
        // vertices in each mesh's own space, ignoring the parts' transforms.
        avatarRenderer.sharedMesh.CombineMeshes(combineInstance.ToArray(), false, false);
        // The per-part meshes built above are copied into the combined mesh and no longer needed.
        foreach (var partMesh in partMeshes)
        {
            Object.Destroy(partMesh);
        }
        avatarRenderer.materials = combineMats.ToArray();
    }
}
