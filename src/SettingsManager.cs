/*
 * Exposes the Settings scene's three volume sliders, its quality and resolution dropdowns and its
 * full-screen and post-process toggles as plain getters and setters. Other code can then read the
 * player's choices or restore saved ones without holding the controls. The controls are serialized
 * fields, and MyInstance finds the single instance in the scene on first use and caches it in the
 * static field.
 */
using UnityEngine;
using UnityEngine.UI;

// Reads and sets the controls of the Settings scene
public class SettingsManager : MonoBehaviour
{
    private static SettingsManager instance;

    [SerializeField]
    private Slider musicSlider, effectsSlider, voiceSlider;
    [SerializeField]
    private Dropdown qualityDropdown, resolutionDropdown;
    [SerializeField]
    private Toggle fullScreenToggle, postProcessToggle;

    public static SettingsManager MyInstance
    {
        get
        {
            // The cached reference is looked up again whenever it compares equal to null, which
            // for a Unity object includes one that has been destroyed, such as after its scene is
            // left.
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();
            }
            return instance;
        }
    }

    public float GetMusicVolume()
    {
        return musicSlider.value;
    }
    public float GetEffectsVolume()
    {
        return effectsSlider.value;
    }
    public float GetVoiceVolume()
    {
        return voiceSlider.value;
    }
    public int GetQuality()
    {
        return qualityDropdown.value;
    }
    public bool GetFullScreen()
    {
        return fullScreenToggle.isOn;
    }
    public int GetResolutionIndex()
    {
        return resolutionDropdown.value;
    }
    public bool GetPostProcess()
    {
        return postProcessToggle.isOn;
    }

    public void SetMusicSliderVolume(float volume)
    {
        musicSlider.value = volume;
    }
    public void SetEffectsSliderVolume(float volume)
    {
        effectsSlider.value = volume;
    }
    public void SetVoiceSliderVolume(float volume)
    {
        voiceSlider.value = volume;
    }
    public void SetDropdownQuality(int qualityIndex)
    {
        qualityDropdown.value = qualityIndex;
    }
    public void SetToggleFullScreen(bool isFullScreen)
    {
        fullScreenToggle.isOn = isFullScreen;
    }
    public void SetDropdownResolution(int resolutionIndex)
    {
        resolutionDropdown.value = resolutionIndex;
    }
    public void SetTogglePostprocess(bool active)
    {
        postProcessToggle.isOn = active;
    }
}
