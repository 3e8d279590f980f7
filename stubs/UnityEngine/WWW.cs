// Stand-in for UnityEngine's WWW (the engine is not rebuilt here): loads at once the entry that a
// jar:file://<apk>!/<entry> URL names, read from the zip (the only form the game reads through it).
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
            using (var zip = ZipFile.OpenRead(url.Substring(11, bang - 11)))
            using (var entry = zip.GetEntry(url.Substring(bang + 2)).Open())
            {
                var memory = new MemoryStream();
                entry.CopyTo(memory);
                bytes = memory.ToArray();
            }
        }

        public bool isDone { get { return true; } }
        public byte[] bytes { get; private set; }

        public void Dispose()
        {
        }
    }
}
