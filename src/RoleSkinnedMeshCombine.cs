/*
 * Builds one skinned renderer for a character by merging the skinned meshes of several part
 * objects onto the skeleton under the child "Root". EnsureAvatarRenderer finds or creates the
 * "SkinnedAvatar" child and caches its renderer. CombineParts calls it first, then attaches
 * bone-only copies of the head part, and optionally the hair part, under the "Bip001 Head" bone.
 * After that it merges every part's meshes, rebinding their bone lists by name onto the
 * character's own transforms. ClearParts empties that renderer and destroys the mesh it holds, and
 * HeadAnimator exposes the Animator of the head copy from the latest CombineParts call.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleSkinnedMeshCombine : MonoBehaviour
{
    /// <summary>
    /// Renderer on the "SkinnedAvatar" child, set by EnsureAvatarRenderer in Awake and again at the
    /// start of each CombineParts call.
    /// </summary>
    private SkinnedMeshRenderer skinnedAvatarRenderer;
    /// <summary>
    /// Animator of the head copy made by the latest CombineParts call; null before the first call.
    /// </summary>
    private Animator headAnimator;

    void Awake()
    {
        EnsureAvatarRenderer();
    }

    public SkinnedMeshRenderer SkinnedAvatarRenderer { get { return skinnedAvatarRenderer; } }

    public Animator HeadAnimator { get { return headAnimator; } }

    /// <summary>
    /// Find-or-create: an existing "SkinnedAvatar" child and its renderer are reused, so repeated
    /// calls never add a second one. The layer is copied from this object on every call, so the
    /// avatar follows the root's current layer. Shadows are switched off only when the renderer is
    /// added by AddComponent here. A renderer created together with the new GameObject keeps its
    /// default shadow settings.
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
        skinnedAvatarRenderer = avatarRenderer;

        return avatarRenderer;
    }

    /// <summary>
    /// Empties the avatar renderer without removing it. Bones and materials are cleared, and the
    /// combined mesh is detached before it is destroyed, so the renderer never refers to a
    /// destroyed mesh. Nothing happens when the child or its renderer is absent.
    /// </summary>
    public void ClearParts()
    {
        Transform avatarTrans = transform.Find("SkinnedAvatar");
        if (avatarTrans != null)
        {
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

    /// <summary>
    /// Removes a child named rename from under the named bone, which is located with
    /// LuaFramework.Util.Child, and attaches no replacement. The bone must be found, because Find
    /// is called on the result without a null check.
    /// </summary>
    private void CheckPrevBone(string attachBoneName, string rename)
    {
        Transform attachTrans = LuaFramework.Util.Child(transform, attachBoneName, true);
        Transform renameTrans = attachTrans.Find(rename);
        if (renameTrans != null)    // 清理之前的绑定骨骼
        {
            Object.Destroy(renameTrans.gameObject);
        }
    }

    /// <summary>
    /// Replaces the child named rename under the bone with a fresh copy of part whose skinned
    /// renderers are stripped, so only its transform hierarchy and other components such as an
    /// Animator remain. Destroy takes effect at the end of the frame, so the old copy still exists
    /// briefly; setting prefabTrans to null makes the new copy be created anyway.
    /// </summary>
    private Transform CheckAnimBone(Transform part, string attachBoneName, string rename)
    {
        Transform attachTrans = LuaFramework.Util.Child(transform, attachBoneName, true);
        Transform prefabTrans = attachTrans.Find(rename);

        if (prefabTrans != null)    // 清理之前的绑定骨骼
        {
            Object.Destroy(prefabTrans.gameObject);
            prefabTrans = null;
        }

        if (prefabTrans == null)
        {
            prefabTrans = Instantiate(part);
            prefabTrans.name = rename;
            // The copy's skinned renderers are removed because the part's meshes are drawn through
            // the combined avatar renderer instead.
            SkinnedMeshRenderer[] smrs = prefabTrans.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < smrs.Length; ++i)
            {
                Object.Destroy(smrs[i].gameObject);
            }
            prefabTrans.SetParent(attachTrans, false);
            prefabTrans.localPosition = Vector3.zero;
            prefabTrans.localRotation = Quaternion.Euler(90, 0f, 0f);
            prefabTrans.localScale = Vector3.one;
        }

        return prefabTrans;
    }

    /// <summary>
    /// parts[0] must hold the head, with an Animator on its root transform, and when skinnedHair is
    /// false parts[1] must hold the hair; those parts get bone-only copies under "Bip001 Head".
    /// With skinnedHair true the hair is only merged as skinned geometry. All parts, including head
    /// and hair, are merged in array order.
    /// </summary>
    public void CombineParts(Transform[] parts, bool skinnedHair)
    {
        SkinnedMeshRenderer avatarRenderer = EnsureAvatarRenderer();
        {
            Transform headTrans = CheckAnimBone(parts[0], "Bip001 Head", "AttachNodeHead");
            headAnimator = headTrans.GetComponent<Animator>();
            // AlwaysAnimate keeps the head copy animating even though it has no skinned renderer
            // of its own after stripping.
            headAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }

        // Any hair copy from an earlier call is cleared first, so switching to skinned hair leaves
        // no stale copy; with skinnedHair false CheckAnimBone then replaces it.
        CheckPrevBone("Bip001 Head", "AttachNodeHair");
        if (!skinnedHair)
        {
            CheckAnimBone(parts[1], "Bip001 Head", "AttachNodeHair");
        }
        var combineMats = new List<Material>(5);

        SkinnedMeshRenderer dstSmr = avatarRenderer;
        {
            // Name-to-transform map of the character's skeleton; "Root" must exist, and on a
            // repeated name the last transform in hierarchy order wins.
            Transform[] allBones = transform.Find("Root").GetComponentsInChildren<Transform>();
            int allBonesLength = allBones.Length;
            Dictionary<string, Transform> allBoneMap = new Dictionary<string, Transform>(allBonesLength);
            for (int i = 0; i < allBonesLength; ++i)
            {
                string name = allBones[i].name;
                allBoneMap[name] = allBones[i];
            }

            List<Transform> combineBones = new List<Transform>(128);
            List<CombineInstance> combineInstance = new List<CombineInstance>(16);
            List<Mesh> bakedMeshes = new List<Mesh>();
            for (int i = 0; i < parts.Length; ++i)
            {
                Transform part = parts[i];
                SkinnedMeshRenderer[] srcSmrs = part.GetComponentsInChildren<SkinnedMeshRenderer>();

                foreach (var srcSmr in srcSmrs)
                {
                    Mesh srcMesh = null;
                    // Meshes with blend shapes get a baked copy with their active shapes folded
                    // into the vertex data; meshes without shapes are used as they are, shared and
                    // unmodified.
                    if (srcSmr.sharedMesh.blendShapeCount > 0)
                    {
                        srcMesh = new Mesh();
                        bakedMeshes.Add(srcMesh);
                        var originMesh = srcSmr.sharedMesh;

                        var tempToVector4 = new Vector4();
                        var originVertices = originMesh.vertices;
                        var originNormals = originMesh.normals;
                        var originTangents = originMesh.tangents;
                        var originUVs = originMesh.uv;
                        var originVertLen = originMesh.vertexCount;
                        var fixVertices = new Vector3[originVertLen];
                        var fixNormals = new Vector3[originVertLen];
                        var fixTangents = new Vector3[originVertLen];
                        var fixTangents4 = new Vector4[originVertLen];
                        var fixUVs = new Vector2[originVertLen];
                        // Every shape whose current weight is above zero adds its whole
                        // first-frame delta, unscaled by the weight. A shape at weight 30 moves a
                        // vertex as far as at weight 100, and the deltas of several active shapes
                        // add up.
                        for (int s = 0; s < originMesh.blendShapeCount; ++s)
                        {
                            if (srcSmr.GetBlendShapeWeight(s) > 0)
                            {
                                var sVertices = new Vector3[originVertLen];
                                var sNormals = new Vector3[originVertLen];
                                var sTangents = new Vector3[originVertLen];
                                originMesh.GetBlendShapeFrameVertices(s, 0, sVertices, sNormals, sTangents);
                                for (int v = 0; v < originVertLen; ++v)
                                {
                                    fixVertices[v] += sVertices[v];
                                    fixNormals[v] += sNormals[v];
                                    fixTangents[v] += sTangents[v];
                                }
                            }
                        }
                        // Normals, tangents and UVs are copied only when the part's mesh has them.
                        for (int v = 0; v < originVertLen; ++v)
                        {
                            fixVertices[v] += originVertices[v];
                            if (originNormals.Length > 0) fixNormals[v] += originNormals[v];
                            // The tangent delta is a Vector3, so widening it to Vector4 gives w =
                            // 0 and the sum keeps the original tangent's handedness in w.
                            tempToVector4 = fixTangents[v];
                            if (originTangents.Length > 0) fixTangents4[v] = originTangents[v] + tempToVector4;
                            if (originUVs.Length > 0) fixUVs[v] = originUVs[v];
                        }
                        srcMesh.vertices = fixVertices;
                        if (originNormals.Length > 0) srcMesh.normals = fixNormals;
                        if (originTangents.Length > 0) srcMesh.tangents = fixTangents4;
                        if (originUVs.Length > 0) srcMesh.uv = fixUVs;

                        // The index format is set before the indices, so meshes with more than
                        // 65535 vertices keep 32-bit indices.
                        srcMesh.indexFormat = originMesh.indexFormat;
                        // Bone weights and bind poses are copied unchanged, so the baked mesh
                        // still matches srcSmr.bones in order.
                        srcMesh.boneWeights = originMesh.boneWeights;
                        srcMesh.bindposes = originMesh.bindposes;
                        srcMesh.subMeshCount = originMesh.subMeshCount;
                        for (int s = 0; s < originMesh.subMeshCount; ++s)
                        {
                            srcMesh.SetTriangles(originMesh.GetTriangles(s), s);
                            srcMesh.SetIndices(originMesh.GetIndices(s), originMesh.GetTopology(s), s);
                        }
                    }
                    else
                    {
                        srcMesh = srcSmr.sharedMesh;
                    }

                    Transform[] srcBones = srcSmr.bones;
                    // Each sub-mesh becomes its own combine instance, and the part's whole bone
                    // list is appended once per instance. A renderer with 2 sub-meshes and 30
                    // bones adds 2 instances and 60 bone entries, keeping bone order aligned with
                    // instance order.
                    for (int j = 0; j < srcMesh.subMeshCount; ++j)
                    {
                        CombineInstance ci = new CombineInstance { mesh = srcMesh, subMeshIndex = j };
                        combineInstance.Add(ci);

                        for (int k = 0; k < srcBones.Length; ++k)
                        {
                            string boneName = srcBones[k].name;
                            if (allBoneMap.ContainsKey(boneName))
                            {
                                combineBones.Add(allBoneMap[boneName]);
                            }
                            else
                            {
                                // A missing bone is logged and the part's own bone keeps its place,
                                // so the index of every later bone stays aligned.
                                Debug.LogError("Part Mesh Error, trans:" + part.name + ", Bone Not Found:" + boneName);
                                combineBones.Add(srcBones[k]);
                            }
                        }
                    }
                    // Materials are appended per renderer in the same order as its sub-mesh
                    // instances. Material n therefore lines up with sub-mesh n of the combined
                    // mesh whenever each renderer has one material per sub-mesh.
                    combineMats.AddRange(srcSmr.sharedMaterials);
                }
            }
            if (dstSmr.sharedMesh != null)   // 清理绑定的mesh
            {
                Object.Destroy(dstSmr.sharedMesh);
            }

            // The combined mesh is built fresh each call; the previous one has just been
            // destroyed, so repeated calls do not accumulate meshes.
            dstSmr.bones = combineBones.ToArray();
            dstSmr.sharedMesh = new Mesh();
            // mergeSubMeshes false keeps one sub-mesh per instance to match the materials.
            // useMatrices false merges vertices in each mesh's own space, ignoring the parts'
            // transforms.
            dstSmr.sharedMesh.CombineMeshes(combineInstance.ToArray(), false, false);
            // The baked meshes are copied into the combined mesh and no longer needed.
            foreach (var baked in bakedMeshes)
            {
                Object.Destroy(baked);
            }
        }
        avatarRenderer.materials = combineMats.ToArray();
    }
}
