// Stand-in for UnityEngine's TextAsset (the engine is not rebuilt here): a bundle entry's bytes, read as UTF-8 text.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }
}
