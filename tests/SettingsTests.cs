using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsTests
{
    // Sets a serialized field, as a scene file does
    private static void Set(Component component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    private static T Control<T>(SettingsManager manager, string field) where T : Behaviour
    {
        T control = new GameObject(field, typeof(T)).GetComponent<T>();
        Set(manager, field, control);
        return control;
    }

    [Fact]
    public void SavedSettingsFillTheControlsAndSetTheVolumes()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Engine.Scenes["Settings"] = () => { };
        Engine.Start("Settings");
        GameObject managers = new GameObject("Managers", typeof(SaveManager), typeof(SFXManager), typeof(LightningManager), typeof(PostProcessVolume), typeof(SettingsManager));
        managers.GetComponent<PostProcessVolume>().profile.settings.Add(new PostProcessEffectSettings());
        Set(managers.GetComponent<LightningManager>(), "postProcessObj", managers);
        SFXManager sfx = managers.GetComponent<SFXManager>();
        AudioSource music = new GameObject("Music", typeof(AudioSource)).GetComponent<AudioSource>();
        Set(sfx, "musicSource", music);
        Set(sfx, "effectsSource", new GameObject("Effects", typeof(AudioSource)).GetComponent<AudioSource>());
        Set(sfx, "voiceSource", new GameObject("Voice", typeof(AudioSource)).GetComponent<AudioSource>());
        SettingsManager settings = managers.GetComponent<SettingsManager>();
        Slider musicSlider = Control<Slider>(settings, "musicSlider");
        Control<Slider>(settings, "effectsSlider");
        Control<Slider>(settings, "voiceSlider");
        Control<Dropdown>(settings, "qualityDropdown");
        Dropdown resolution = Control<Dropdown>(settings, "resolutionDropdown");
        Control<Toggle>(settings, "fullScreenToggle");
        Control<Toggle>(settings, "postProcessToggle");

        musicSlider.value = 0.3f;
        resolution.value = 2;
        SaveManager.MyInstance.SaveSettings();
        musicSlider.value = 1;
        resolution.value = 0;
        SaveManager.MyInstance.LoadSettings();

        Assert.Equal("Settings", SceneManager.GetActiveScene().name);
        Assert.Equal(0.3f, musicSlider.value);
        Assert.Equal(2, resolution.value);
        Assert.Equal(0.3f, music.volume);
        Assert.Equal(2560, Screen.width);
    }
}
