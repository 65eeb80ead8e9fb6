/*
 * Applies saved settings to the game. It reads them through SaveSystem and pushes them into the
 * Settings scene's controls when that scene is active. It then sets screen mode, audio volumes,
 * quality, resolution and post-processing. Saving goes to SaveSystem, which snapshots
 * SettingsManager's current values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveManager : MonoBehaviour
{
    private static SaveManager instance;

    private GameObject player;

    public static SaveManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SaveManager>();
            }
            return instance;
        }
    }

    public void SaveSettings()
    {
        SaveSystem.SaveSettings();

        // Feedback
        Debug.Log("Ajustes guardados");
    }

    public void LoadSettings()
    {
        // LoadSettings returns null when the file is missing; SceneChanger only calls this after
        // checking that the file exists or after saving defaults.
        SettingsData data = SaveSystem.LoadSettings();

        if (SceneManager.GetActiveScene().name == "Settings")
        {
            SettingsManager.MyInstance.SetMusicSliderVolume(data.MyMusicVolume);
            SettingsManager.MyInstance.SetEffectsSliderVolume(data.MyEffectsVolume);
            SettingsManager.MyInstance.SetVoiceSliderVolume(data.MyVoiceVolume);
            SettingsManager.MyInstance.SetDropdownQuality(data.MyQualityIndex);
            SettingsManager.MyInstance.SetToggleFullScreen(data.IsFullScreen);
            SettingsManager.MyInstance.SetDropdownResolution(data.MyResolutionIndex);
            SettingsManager.MyInstance.SetTogglePostprocess(data.ispostProcessActive);
        }

        Screen.fullScreen = data.IsFullScreen;
        SFXManager.MyInstance.SetMusicVolume(data.MyMusicVolume);
        SFXManager.MyInstance.SetEffectsVolume(data.MyEffectsVolume);
        SFXManager.MyInstance.SetVoiceVolume(data.MyVoiceVolume);
        QualitySettings.SetQualityLevel(data.MyQualityIndex);
        // MyResolutionIndex indexes Screen.resolutions, so it must be in range for the current
        // display's list.
        Screen.SetResolution(Screen.resolutions[data.MyResolutionIndex].width, Screen.resolutions[data.MyResolutionIndex].height, data.IsFullScreen);

        LightningManager.MyInstance.SetPostprocess(data.ispostProcessActive);

        // Feedback
        Debug.Log("Ajustes cargados");
    }

    public int GetResolutionIndex()
    {
        // Reads the file again on every call instead of using a cached copy.
        SettingsData data = SaveSystem.LoadSettings();

        return data.MyResolutionIndex;
    }
}
