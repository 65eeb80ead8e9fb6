/*
 * Holds one snapshot of the game settings for binary serialization. The constructor copies current
 * values from SettingsManager, and read-only properties expose them to SaveManager after loading.
 */
using UnityEngine;

/// <summary>
/// BinaryFormatter writes the private fields by name, so renaming a field or changing its type
/// stops older settings files from loading.
/// </summary>
[System.Serializable]
// A class to serialize and save the game info
public class SettingsData
{
    // Private variables that we put in the file to serialize
    private float musicVolume;
    private float effectsVolume;
    private float voiceVolume;
    private int qualityIndex;
    private bool isFullScreen;
    private bool postprocessActive;
    private int resolutionIndex;


    public float MyMusicVolume
    {
        get
        {
            return musicVolume;
        }
    }
    public float MyEffectsVolume
    {
        get
        {
            return effectsVolume;
        }
    }
    public float MyVoiceVolume
    {
        get
        {
            return voiceVolume;
        }
    }
    public int MyQualityIndex
    {
        get
        {
            return qualityIndex;
        }
    }
    public bool IsFullScreen
    {
        get
        {
            return isFullScreen;
        }
    }
    public bool ispostProcessActive
    {
        get
        {
            return postprocessActive;
        }
    }
    public int MyResolutionIndex
    {
        get
        {
            return resolutionIndex;
        }
    }

    /// <summary>
    /// Runs only when saving; deserialization fills the fields without calling it, so loading
    /// doesn't need SettingsManager. Saving does need a SettingsManager in the scene.
    /// </summary>
    public SettingsData()
    {
        musicVolume = SettingsManager.MyInstance.GetMusicVolume();
        effectsVolume = SettingsManager.MyInstance.GetEffectsVolume();
        voiceVolume = SettingsManager.MyInstance.GetVoiceVolume();
        qualityIndex = SettingsManager.MyInstance.GetQuality();
        isFullScreen = SettingsManager.MyInstance.GetFullScreen();
        resolutionIndex = SettingsManager.MyInstance.GetResolutionIndex();
        postprocessActive = SettingsManager.MyInstance.GetPostProcess();
    }

}
