/*
 * Declares serializable UnityEvent subclasses, one parameterless and one passing an AudioClip, so
 * callbacks can be assigned in the Inspector.
 */
using UnityEngine.Events;
using UnityEngine;


[System.Serializable]
public class AudioRecorderEvent : UnityEvent { public AudioRecorderEvent() {} }
[System.Serializable]
public class AudioRecorderClipEvent : UnityEvent<AudioClip> { public AudioRecorderClipEvent() {} }
