using UnityEngine;
using UnityEngine.Video;

public class VideoPlayerOptatime : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    // Use this for initializetion
    public void Start()
    {
        // Uses the VideoPlayer on this object, adding one if it has none; Play and Pause below use this field.
        videoPlayer = GetComponent<VideoPlayer>();
        if(videoPlayer == null)
        {
            videoPlayer = gameObject.AddComponent<VideoPlayer>();
        }
    }
    /// <summary>
    /// Visibility counts any camera, including the scene view in the editor.
    /// </summary>
    public void OnBecameVisible()
    {
        videoPlayer.Play();
    }
    public void OnBecameInvisible()
    {
        videoPlayer.Pause();
    }

}
