// Stand-in for UnityEngine's AudioSource (the engine is not rebuilt here): it holds the state a
// source would play with; there is no sound device.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        public float spatialBlend;
        public bool isPlaying { get; private set; }
        // Stand-in only: the clip last started with PlayOneShot.
        public AudioClip oneShotClip { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShotClip = clip; isPlaying = true; }
    }
}
