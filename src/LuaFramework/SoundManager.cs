using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Music, sound effects and voice, each on its own AudioSource of this object, and 3-D sounds
    /// on the object they come from. The music and effect switches are kept in PlayerPrefs (keys
    /// "BackSound", "SoundEffect"; "0" is off, anything else or unset is on); the effect switch
    /// also covers voice and 3-D sounds. Clips preloaded from bundles are cached by name.
    /// </summary>
    public class SoundManager : Manager
    {
        Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
        AudioSource backSound;
        AudioSource effect;
        AudioSource voice;

        void Awake()
        {
            backSound = gameObject.AddComponent<AudioSource>();
            effect = gameObject.AddComponent<AudioSource>();
            voice = gameObject.AddComponent<AudioSource>();
        }

        public void ProLoadingSoundAssetBound(string name, AudioClip clip)
        {
            sounds[name] = clip;
        }

        public bool CanPlayBackSound()
        {
            return PlayerPrefs.GetString("BackSound", "1") != "0";
        }

        public bool CanPlaySoundEffect()
        {
            return PlayerPrefs.GetString("SoundEffect", "1") != "0";
        }

        /// <summary>
        /// Loops background, or when it is null the clip cached under name, if canPlay and the
        /// music switch allow; otherwise the music stops.
        /// </summary>
        public void PlayBacksound(string name, bool canPlay, AudioClip background)
        {
            if (background == null)
                sounds.TryGetValue(name, out background);
            if (!canPlay || !CanPlayBackSound() || background == null)
            {
                backSound.Stop();
                return;
            }
            backSound.clip = background;
            backSound.loop = true;
            backSound.Play();
        }

        /// <summary>
        /// Play and PlayVoice start the clip as a one-shot over what the source plays; PlayClip and
        /// PlayVoiceClip make it the source's clip.
        /// </summary>
        public void Play(AudioClip clip)
        {
            if (CanPlaySoundEffect())
                effect.PlayOneShot(clip);
        }

        public void PlayClip(AudioClip clip)
        {
            if (!CanPlaySoundEffect())
                return;
            effect.clip = clip;
            effect.Play();
        }

        public void PlayVoice(AudioClip clip)
        {
            if (CanPlaySoundEffect())
                voice.PlayOneShot(clip);
        }

        public void PlayVoiceClip(AudioClip clip)
        {
            if (!CanPlaySoundEffect())
                return;
            voice.clip = clip;
            voice.Play();
        }

        public void StopEffect()
        {
            effect.Stop();
        }

        public void StopVoice()
        {
            voice.Stop();
        }

        public void StopBackGround()
        {
            backSound.Stop();
        }

        public void Play3D(AudioClip clip, GameObject go, bool loop, float startTime)
        {
            if (!CanPlaySoundEffect())
                return;
            AudioSource source = go.GetComponent<AudioSource>();
            if (source == null)
                source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = loop;
            source.time = startTime;
            source.spatialBlend = 1;
            source.Play();
        }

        public void Stop3D(GameObject go)
        {
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null)
                source.Stop();
        }
    }
}
