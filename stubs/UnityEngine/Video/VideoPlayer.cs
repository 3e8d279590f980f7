// Stand-in for UnityEngine.Video's VideoPlayer (the engine is not rebuilt here): it only keeps whether it plays.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }
}
