// Stand-in for UnityEngine's WWW (the engine is not rebuilt here): loads at once, from a plain path,
// a file:// URL or a jar:file://<apk>!/<entry> URL read from the zip.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            int bang = url.IndexOf("!/");
            if (url.StartsWith("jar:file://") && bang > 0)
            {
                using (var zip = ZipFile.OpenRead(url.Substring(11, bang - 11)))
                using (var entry = zip.GetEntry(url.Substring(bang + 2)).Open())
                {
                    var memory = new MemoryStream();
                    entry.CopyTo(memory);
                    bytes = memory.ToArray();
                }
            }
            else
            {
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
        }

        public bool isDone { get { return true; } }
        public byte[] bytes { get; private set; }

        public void Dispose()
        {
        }
    }
}
