/*
 * Plays music, one-shot effects and voice through three serialized AudioSources and finds clips by
 * name in a serialized list. Other code reaches the single instance through MyInstance, which
 * finds it in the scene on first use and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    private static SFXManager instance;

    [SerializeField]
    private AudioSource musicSource, effectsSource, voiceSource;
    [SerializeField]
    private List<AudioClip> clips;

    public static SFXManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SFXManager>();
            }
            return instance;
        }
    }

    // Plays the clip once on the effects source
    public void PlaySound(string clipName)
    {
        effectsSource.PlayOneShot(GetClip(clipName));
    }

    public void PlayMusic(string clipName)
    {
        musicSource.clip = GetClip(clipName);
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void SetMusicVolume(float volume)
    {
        musicSource.volume = volume;
    }

    public void SetEffectsVolume(float volume)
    {
        effectsSource.volume = volume;
    }

    public void SetVoiceVolume(float volume)
    {
        voiceSource.volume = volume;
    }

    // We look the clip up by its name
    private AudioClip GetClip(string clipName)
    {
        // List.Find returns null when no clip has the name; with duplicate names the first wins.
        return clips.Find(clip => clip.name == clipName);
    }
}
