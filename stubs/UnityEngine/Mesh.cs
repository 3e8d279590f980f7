// Stand-in for UnityEngine's Mesh, CombineInstance, BoneWeight and MeshTopology (the engine is not rebuilt here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Lines = 3 }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
    }

    // Channels are held as copies: getters hand out a new array (empty when the channel is unset).
    public sealed class Mesh : Object
    {
        Vector3[] v, n;
        Vector4[] t;
        Vector2[] u, u2, u3;
        Color[] c;
        BoneWeight[] bw;
        Matrix4x4[] bp;
        readonly List<int[]> idx = new List<int[]>();
        readonly List<MeshTopology> topo = new List<MeshTopology>();
        readonly List<(string name, Vector3[][] d)> frames = new List<(string, Vector3[][])>();

        static T[] C<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return C(v); } set { v = C(value); } }
        public Vector3[] normals { get { return C(n); } set { n = C(value); } }
        public Vector4[] tangents { get { return C(t); } set { t = C(value); } }
        public Vector2[] uv { get { return C(u); } set { u = C(value); } }
        public Vector2[] uv2 { get { return C(u2); } set { u2 = C(value); } }
        public Vector2[] uv3 { get { return C(u3); } set { u3 = C(value); } }
        public Color[] colors { get { return C(c); } set { c = C(value); } }
        public BoneWeight[] boneWeights { get { return C(bw); } set { bw = C(value); } }
        public Matrix4x4[] bindposes { get { return C(bp); } set { bp = C(value); } }
        public IndexFormat indexFormat { get; set; }
        public int vertexCount { get { return v == null ? 0 : v.Length; } }

        public int subMeshCount
        {
            get { return idx.Count; }
            set
            {
                while (idx.Count > value) { idx.RemoveAt(idx.Count - 1); topo.RemoveAt(topo.Count - 1); }
                while (idx.Count < value) { idx.Add(new int[0]); topo.Add(MeshTopology.Triangles); }
            }
        }

        public int[] GetTriangles(int submesh) { return C(idx[submesh]); }
        public int[] GetIndices(int submesh) { return C(idx[submesh]); }
        public MeshTopology GetTopology(int submesh) { return topo[submesh]; }
        public void SetTriangles(int[] triangles, int submesh) { SetIndices(triangles, MeshTopology.Triangles, submesh); }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            // Unity reports an out-of-bounds submesh index as an error, but this stub grows
            // subMeshCount instead and does not check indices against vertexCount.
            if (submesh >= subMeshCount) subMeshCount = submesh + 1;
            idx[submesh] = C(indices);
            topo[submesh] = topology;
        }

        IEnumerable<string> Shapes { get { return frames.Select(f => f.name).Distinct(); } }
        public int blendShapeCount { get { return Shapes.Count(); } }

        /// <summary>
        /// This stub ignores frameWeight, which Unity stores per frame, and it does not check that
        /// each delta array holds vertexCount entries, as Unity requires.
        /// </summary>
        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            frames.Add((shapeName, new[] { C(deltaVertices), C(deltaNormals), C(deltaTangents) }));
        }

        // Overwrites each given array with the frame's deltas (zeros for a channel the frame lacks).
        public void GetBlendShapeFrameVertices(int shapeIndex, int frameIndex, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            string name = Shapes.ElementAt(shapeIndex);
            Vector3[][] d = frames.Where(f => f.name == name).ElementAt(frameIndex).d;
            Vector3[][] to = { deltaVertices, deltaNormals, deltaTangents };
            for (int i = 0; i < 3; i++)
                if (to[i] != null)
                {
                    Array.Clear(to[i], 0, to[i].Length);
                    Array.Copy(d[i], to[i], Math.Min(d[i].Length, to[i].Length));
                }
        }

        // Only the form the project calls, (combine, false, false), is stood in for: one submesh per
        // instance, each instance appending its mesh's whole vertex data untransformed; bind poses are
        // appended per instance and bone indices shifted by the bind poses before them.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var vs = new List<Vector3>(); var ns = new List<Vector3>(); var ts = new List<Vector4>();
            var us = new List<Vector2>(); var cs = new List<Color>(); var ws = new List<BoneWeight>();
            var ps = new List<Matrix4x4>();
            var subs = new List<int[]>(); var tops = new List<MeshTopology>();
            foreach (var ci in combine)
            {
                Mesh m = ci.mesh;
                int at = vs.Count, bone = ps.Count;
                vs.AddRange(m.vertices);
                // Unlike Unity's CombineMeshes, this stub does not carry over the inputs' uv2 and
                // uv3.
                Add(ns, m.n, at); Add(ts, m.t, at); Add(us, m.u, at); Add(cs, m.c, at);
                Add(ws, m.boneWeights.Select(w =>
                {
                    w.boneIndex0 += bone; w.boneIndex1 += bone; w.boneIndex2 += bone; w.boneIndex3 += bone;
                    return w;
                }).ToArray(), at);
                ps.AddRange(m.bindposes);
                subs.Add(m.idx[ci.subMeshIndex].Select(i => i + at).ToArray());
                tops.Add(m.topo[ci.subMeshIndex]);
            }
            int count = vs.Count;
            v = vs.ToArray(); n = Fill(ns, count); t = Fill(ts, count); u = Fill(us, count);
            c = Fill(cs, count); bw = Fill(ws, count); bp = ps.ToArray();
            if (count > 65535) indexFormat = IndexFormat.UInt32;
            subMeshCount = 0;
            for (int i = 0; i < subs.Count; i++) SetIndices(subs[i], tops[i], i);
        }

        static void Add<T>(List<T> to, T[] a, int at)
        {
            if (a == null || a.Length == 0) return;
            while (to.Count < at) to.Add(default(T));
            to.AddRange(a);
        }

        static T[] Fill<T>(List<T> l, int count)
        {
            while (l.Count > 0 && l.Count < count) l.Add(default(T));
            return l.ToArray();
        }
    }
}
