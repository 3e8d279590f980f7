// Stand-in for UnityEngine's AssetBundle (the engine is not rebuilt here). A bundle is a zip whose entries are its
// assets under their asset paths in lower case. A ".prefab" (or ".unity3d") entry gives a GameObject built from its
// lines, one child a line, "path/of/child: Component, Component" (an empty path is the root); any other entry gives a
// TextAsset, or, asked as another type (art), a blank placeholder of that type.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        ZipArchive zip;

        // As in Unity the stream stays in use while the bundle is loaded; Unload closes it.
        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle { zip = new ZipArchive(stream, ZipArchiveMode.Read) };
            loaded.Add(bundle);
            return bundle;
        }

        // Each call builds a new asset from the entry (matched ignoring case); null when there is no such entry or the
        // asset is not of the type.
        public Object LoadAsset(string name, Type type)
        {
            ZipArchiveEntry entry = zip.GetEntry(name.ToLowerInvariant());
            if (entry == null) return null;
            var data = new MemoryStream();
            using (var s = entry.Open()) s.CopyTo(data);
            Object asset = Path.GetExtension(name).ToLowerInvariant() is ".prefab" or ".unity3d" ? Prefab(data.ToArray())
                : type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { bytes = data.ToArray() }
                : (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(name);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // Builds the tree outside the scene, as a prefab asset is: Find does not see it and it gets no Update.
        static GameObject Prefab(byte[] data)
        {
            var root = new GameObject();
            foreach (string line in new StreamReader(new MemoryStream(data)).ReadToEnd().Split('\n', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
            {
                string[] halves = line.Split(':');
                Transform t = root.transform;
                foreach (string part in halves[0].Split('/', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
                {
                    Transform child = t.Find(part);
                    if (child == null)
                    {
                        child = new GameObject(part).transform;
                        child.SetParent(t, false);
                    }
                    t = child;
                }
                if (halves.Length > 1)
                    foreach (string component in halves[1].Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
                        t.gameObject.AddComponent(ComponentType(component));
            }
            foreach (var t in root.transform.GetComponentsInChildren<Transform>(true)) Engine.objects.Remove(t.gameObject);
            return root;
        }

        // A component name is the full or the plain name of a Component type of the stand-in or of an assembly using it
        // (the game), the first found.
        static Type ComponentType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (a == typeof(Object).Assembly || Array.Exists(a.GetReferencedAssemblies(), r => r.Name == typeof(Object).Assembly.GetName().Name))
                    foreach (var t in a.GetTypes())
                        if ((t.Name == name || t.FullName == name) && t.IsSubclassOf(typeof(Component))) return t;
            return null;
        }

        // Assets are copies made by LoadAsset, so unloading leaves them whatever unloadAllLoadedObjects says.
        public void Unload(bool unloadAllLoadedObjects)
        {
            zip.Dispose();
            loaded.Remove(this);
            destroyed = true;
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (var bundle in loaded.ToArray()) bundle.Unload(unloadAllObjects);
        }
    }
}
