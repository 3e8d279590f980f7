// Stand-in for UnityEngine's Material, Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter (the engine is not rebuilt here; nothing is drawn).
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Renderer owner;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }

        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material[] m = new Material[0];

        public int sortingOrder { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public Material[] sharedMaterials { get { return (Material[])m.Clone(); } set { m = value == null ? new Material[0] : (Material[])value.Clone(); } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }

        // As in Unity, the first material is copied for this renderer alone on first use, so a change
        // to it does not reach other renderers (or clones) sharing the original.
        public Material material
        {
            get
            {
                if (m.Length == 0) m = new Material[1];
                if (m[0] == null || m[0].owner != this) m[0] = new Material(m[0] ?? new Material()) { owner = this };
                return m[0];
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] b = new Transform[0];
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get { return (Transform[])b.Clone(); } set { b = value == null ? new Transform[0] : (Transform[])value.Clone(); } }

        public float GetBlendShapeWeight(int index) { float w; return weights.TryGetValue(index, out w) ? w : 0; }
        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
