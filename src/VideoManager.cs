using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

public class VideoManager : MonoBehaviour
{
    private static VideoManager instance;

    [SerializeField]
    private VideoPlayer videoPlayer;
    [SerializeField]
    private List<VideoClip> videos;

    public static VideoManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<VideoManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Plays the video at index; onComplete is called once, when that video ends.
    /// </summary>
    public void PlayVideo(int index, UnityAction onComplete)
    {
        VideoPlayer.EventHandler onEnd = null;
        onEnd = source =>
        {
            // We stop listening so a later video doesn't call it again
            videoPlayer.loopPointReached -= onEnd;
            onComplete?.Invoke();
        };
        videoPlayer.loopPointReached += onEnd;

        videoPlayer.clip = videos[index];
        videoPlayer.Play();
    }
}
