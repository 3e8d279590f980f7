// Stand-in for UnityEngine's AudioClip (the engine is not rebuilt here): a named clip, no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);
    }
}
