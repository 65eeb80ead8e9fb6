/*
 * Runs the menu end to end through Host: most tests open a scene with Host.Begin, feed it typed
 * commands such as "key Space", "click Play", "enter Hard", "set MusicVolume 0.3" or "wait 3"
 * through Host.Run, then find objects by name in Engine.Objects and check alphas, positions, scene
 * names and control values. The constructor gives every test its own temporary persistentDataPath
 * and captures standard output, so one test's saved files and sound log never reach the next.
 * Parallel runs are turned off for the assembly because the engine lists, the MyInstance
 * singletons and the console are static and shared by all tests. The later tests build single
 * components by hand and step Engine.Frame directly to pin down the rules of fading, moving, key
 * handling, the tooltip, saving and the glitch effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The menu as the example joins it: its scenes, the host's frame loop and the commands a user types
public class MenuTests
{
    /// <summary>
    /// Collects everything written to standard output; the difficulty test looks for the "[sound]
    /// Effects: tick" line in it.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public MenuTests()
    {
        // xUnit builds a new instance of this class for each test, so each test gets a fresh empty
        // folder and settings.mau never carries over.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
    }

    /// <summary>
    /// Host.Begin loads the scene first, then the commands run one after another in the given
    /// order.
    /// </summary>
    private static void Run(string scene, params string[] commands)
    {
        Host.Begin(scene);
        Do(commands);
    }

    private static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    /// <summary>
    /// Walks from the title to the difficulty panel: Space leaves the title and the three seconds
    /// cover its fade and logo move, Play opens the save panel and the profile button opens the
    /// difficulties, each given a second to fade.
    /// </summary>
    private static void AtDifficulties(string profile) =>
        Run("Main Menu", "key Space", "wait 3", "click Play", "wait 1", "click " + profile, "wait 1");

    /// <summary>
    /// Single throws when no object or more than one carries the name, so a duplicate left behind
    /// by a scene reload fails the test here instead of being picked at random.
    /// </summary>
    private static GameObject Named(string name) => Engine.Objects.Single(o => o.name == name);
    private static T Find<T>(string name) => Named(name).GetComponent<T>();
    private static float Alpha(string name) => Find<CanvasGroup>(name).alpha;
    private static string Scene => SceneManager.GetActiveScene().name;

    // What the menu does

    [Fact]
    public void LoadingScreenLoadsTheNextScene()
    {
        Run("Loading");
        Assert.Equal("Loading", Scene);
        Do("wait 0.2");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void TitleLeavesOnAKeyNotAClickAndIsSkippedOnReturn()
    {
        // A mouse click is not a key, so a second later the title prompt is still fully shown and
        // the main buttons still hidden.
        Run("Main Menu", "click PressKeyText", "wait 1");
        Assert.Equal((1f, 0f), (Alpha("PressKeyText"), Alpha("MainButtons")));
        Do("key Space", "wait 3");
        Assert.Equal((0f, 1f, 350f), (Alpha("PressKeyText"), Alpha("MainButtons"), Find<Transform>("Logo").localPosition.y));

        // Kept from before M loads Main Menu again: the old MenuManager must be destroyed, the
        // Managers object must survive the load as the same instance, and the title must be
        // skipped straight to the buttons.
        GameObject managers = Named("Managers");
        MenuManager firstMenu = MenuManager.MyInstance;
        Do("key M", "wait 1.2");
        // Uses the overloaded == on purpose, so that a destroyed MenuManager counts as null;
        // Assert.Null would still see the live reference.
        Assert.True(firstMenu == null);
        Assert.Same(managers, Named("Managers"));
        Assert.Equal((0f, 1f), (Alpha("PressKeyText"), Alpha("MainButtons")));
    }

    [Fact]
    public void PanelsOpenInTurnAndBackReturnsStepByStep()
    {
        AtDifficulties("Profile1");
        Assert.Equal((0f, 0f, 1f), (Alpha("MainMenuPanel"), Alpha("SavesPanel"), Alpha("DifficultyPanel")));
        Do("click BackDifficulty", "wait 1");
        Assert.Equal((0f, 1f, 0f), (Alpha("MainMenuPanel"), Alpha("SavesPanel"), Alpha("DifficultyPanel")));
        Do("click BackSaves", "wait 1");
        Assert.Equal((1f, 0f, 0f), (Alpha("MainMenuPanel"), Alpha("SavesPanel"), Alpha("DifficultyPanel")));
    }

    [Fact]
    public void ProfileSetsTheSavePath()
    {
        AtDifficulties("Profile2");
        // Profile2 selects the folder named 2, joined to persistentDataPath with a forward slash.
        Assert.Equal(Application.persistentDataPath + "/2", GameManager.MyInstance.GetCurrentSavePath());
    }

    [Fact]
    public void TooltipShowsADifficultysTextsAndClearsThemOnExit()
    {
        AtDifficulties("Profile1");
        // enter and exit send the pointer entering and leaving the Hard button; the tooltip shows
        // while the pointer is over it and is emptied and hidden once it leaves.
        Do("enter Hard");
        Assert.Equal((1f, "Haras 75% de daño"), (Alpha("Tooltip"), Find<TMP_Text>("TooltipDmgDealt").text));
        Do("exit Hard");
        Assert.Equal((0f, ""), (Alpha("Tooltip"), Find<TMP_Text>("TooltipDmgDealt").text));
    }

    [Fact]
    public void ChoosingADifficultyFreezesTheMenuThenPlaysTheVideoAndLoadsTheIntro()
    {
        AtDifficulties("Profile1");
        // Both positions are saved before the click to show later that neither the panel nor the
        // tooltip moves once a difficulty is chosen.
        Vector3 panel = Find<Transform>("DifficultyPanel").localPosition, tooltip = Find<Transform>("Tooltip").localPosition;
        Do("click Normal");
        // All of this holds straight after the click, before any waiting: the tick sound, both
        // fires stopped, the background animator and music off, and none of the three difficulty
        // buttons still interactable.
        Assert.Contains("[sound] Effects: tick", output.ToString());
        Assert.False(Find<ParticleSystem>("FireLeft").isPlaying || Find<ParticleSystem>("FireRight").isPlaying);
        Assert.False(Find<Animator>("Background").enabled || Find<AudioSource>("Music").isPlaying);
        Assert.DoesNotContain(new[] { "Easy", "Normal", "Hard" }, name => Find<Button>(name).interactable);

        // Time since the click adds up to 2 s for the video to play, 2 + 2.7 = 4.7 s for the
        // screen cover to come on while the scene is still Main Menu, and 4.7 + 1.3 = 6 s for the
        // intro to have loaded.
        Do("wait 2");
        Assert.True(Find<VideoPlayer>("Managers").isPlaying);
        Assert.Equal((panel, tooltip), (Find<Transform>("DifficultyPanel").localPosition, Find<Transform>("Tooltip").localPosition));
        Assert.False(Named("ScreenCover").activeSelf);
        Do("wait 2.7");
        Assert.True(Named("ScreenCover").activeSelf);
        Assert.Equal("Main Menu", Scene);
        Do("wait 1.3");
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void ButtonsAndTheMKeyChangeSceneBehindTheTransitionAndQuitQuits()
    {
        // Half a second after the click the transition animator has started but the scene is
        // unchanged; the load lands by 0.5 + 1 = 1.5 s after the click.
        Run("Main Menu", "key Space", "wait 3", "click Settings", "wait 0.5");
        Assert.True(Find<Animator>("Transition").GetBool("Started"));
        Assert.Equal("Main Menu", Scene);
        Do("wait 1");
        Assert.Equal("Settings", Scene);
        // M also leads back from Settings to Main Menu, within the same 1.5 s.
        Do("key M", "wait 1.5");
        Assert.Equal("Main Menu", Scene);
        Do("click Quit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void SettingsAreSavedFilledIntoTheControlsAndApplied()
    {
        Run("Main Menu", "key Space", "wait 3", "click Settings", "wait 1.5");
        // Just opening Settings in the fresh folder already writes settings.mau, and the music
        // slider starts at 0.8.
        Assert.True(File.Exists(Application.persistentDataPath + "/settings.mau"));
        Assert.Equal(0.8f, Find<Slider>("MusicVolume").value);

        // set writes a control's value; Save stores them and Back returns to the menu, where they
        // must already be in force: Resolution index 3 gives 3840 by 2160 and PostProcess false
        // switches off the first setting of the post-process profile.
        Do("set MusicVolume 0.3", "set EffectsVolume 0.4", "set VoiceVolume 0.5", "set Quality 4", "set Resolution 3",
            "set FullScreen false", "set PostProcess false", "click Save", "click Back", "wait 1.5");
        Assert.Equal("Main Menu", Scene);
        Assert.Equal((0.3f, 0.4f, 0.5f), (Find<AudioSource>("Music").volume, Find<AudioSource>("Effects").volume, Find<AudioSource>("Voice").volume));
        Assert.Equal((4, 3840, 2160, false), (QualitySettings.GetQualityLevel(), Screen.width, Screen.height, Screen.fullScreen));
        Assert.False(Find<PostProcessVolume>("Managers").profile.settings[0].active);

        // Reopening Settings must fill the controls from the saved file, so they show the changed
        // values and not the defaults.
        Do("click Settings", "wait 1.5");
        Assert.Equal((0.3f, 0.4f, 0.5f), (Find<Slider>("MusicVolume").value, Find<Slider>("EffectsVolume").value, Find<Slider>("VoiceVolume").value));
        Assert.Equal((4, 3, false, false), (Find<Dropdown>("Quality").value, Find<Dropdown>("Resolution").value, Find<Toggle>("FullScreen").isOn, Find<Toggle>("PostProcess").isOn));
    }

    [Fact]
    public void SettingsButtonOpensItsPanel()
    {
        // The test starts straight in the Settings scene, so no title or menu steps come first.
        Run("Settings", "click Credits", "wait 1");
        Assert.Equal((1f, 0f), (Alpha("CreditsPanel"), Alpha("ControlsPanel")));

        // Clicked again while still opening, it closes, and the stopped opening no longer lets it catch clicks
        Do("click Credits", "wait 1", "click Credits", "wait 0.2", "click Credits", "wait 0.35");
        // By now the panel was closed for a second, reopened and clicked shut 0.2 s into that
        // opening; 0.35 s on, the interrupted opening must not have turned blocksRaycasts back on,
        // and 0.5 s more takes alpha to 0.
        Assert.False(Find<CanvasGroup>("CreditsPanel").blocksRaycasts);
        Do("wait 0.5");
        Assert.Equal(0f, Alpha("CreditsPanel"));
    }

    [Fact]
    public void InstantiateObjectCopiesUnderAParentScaledToTheScreen()
    {
        Run("Main Menu");
        // The resolution is set after Begin, so InstantiateObject scales by 3840 by 2160: at this
        // size the asserts expect a factor of 2, turning 100 by 50 into 200 by 100.
        Screen.SetResolution(3840, 2160, true);
        GameObject prefab = new GameObject("Card", typeof(RectTransform));
        prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);

        GameObject copy = GameTools.MyInstance.InstantiateObject(prefab, Find<Transform>("Canvas"));
        Assert.Same(Find<Transform>("Canvas"), copy.transform.parent);
        Assert.Equal((200f, 100f), (copy.GetComponent<RectTransform>().sizeDelta.x, copy.GetComponent<RectTransform>().sizeDelta.y));
        // The prefab keeps its 100, so the scaling is applied to the copy alone.
        Assert.Equal(100f, prefab.GetComponent<RectTransform>().sizeDelta.x);
    }

    // The rules that behaviour rests on

    private static Fadeable NewFadeable(float alpha)
    {
        Host.Begin("Intro");
        // No CanvasGroup is listed among the types, yet the next line reads one, so it is added
        // along with Fadeable.
        Fadeable fadeable = new GameObject("Panel", typeof(RectTransform), typeof(Fadeable)).GetComponent<Fadeable>();
        fadeable.GetComponent<CanvasGroup>().alpha = alpha;
        // Runs one frame so the new components have been through a frame before the test calls
        // into them.
        Engine.Frame(Host.FrameTime);
        return fadeable;
    }

    [Fact]
    public void FadeHidesFromAPartialAlphaAndEndsExactlyHiddenOrShown()
    {
        Fadeable fadeable = NewFadeable(0.5f);
        CanvasGroup group = fadeable.GetComponent<CanvasGroup>();
        // From 0.5 the fade hides the panel; 0.1 s in, the alpha lies between 0.3 and 0.49, so the
        // fade starts from the current alpha rather than from 1.
        fadeable.Fade(null, null);
        Do("wait 0.1");
        Assert.InRange(group.alpha, 0.3f, 0.49f);
        Do("wait 1");
        Assert.Equal((0f, false, false), (group.alpha, group.interactable, group.blocksRaycasts));

        int completed = 0;
        // Called again on the now hidden panel, Fade shows it, and the completion callback runs
        // exactly once.
        fadeable.Fade(null, () => completed++);
        Do("wait 1");
        Assert.Equal((1f, true, true, 1), (group.alpha, group.interactable, group.blocksRaycasts, completed));
    }

    [Fact]
    public void FadeInstantlyTogglesAndShowInstantlyLeavesAPartialAlpha()
    {
        Fadeable fadeable = NewFadeable(0.5f);
        CanvasGroup group = fadeable.GetComponent<CanvasGroup>();
        // Because the first FadeInstantly from 0.5 goes to 0, a partial alpha counts as shown, and
        // the second call brings it to a full 1.
        fadeable.ShowInstantly();
        Assert.Equal(0.5f, group.alpha);
        fadeable.FadeInstantly();
        Assert.Equal((0f, false), (group.alpha, group.blocksRaycasts));
        fadeable.FadeInstantly();
        Assert.Equal((1f, true), (group.alpha, group.blocksRaycasts));
    }

    [Fact]
    public void MoveableEndsExactlyAtItsTargetAndZeroSecondsDoesNothing()
    {
        Host.Begin("Intro");
        Moveable moveable = new GameObject("Thing", typeof(Moveable)).GetComponent<Moveable>();
        int calls = 0;
        // A duration of 0 neither moves the object nor calls either callback, even after half a
        // second.
        moveable.SmoothMovement(new Vector3(10, 20, 0), 0, () => calls++, () => calls++);
        Do("wait 0.5");
        Assert.Equal((0f, 0), (moveable.transform.localPosition.x, calls));

        // With 0.5 s to move and a full second of waiting it lands exactly on (10, 20), and only
        // the completion callback runs, once.
        moveable.SmoothMovement(new Vector3(10, 20, 0), 0.5f, null, () => calls++);
        Do("wait 1");
        Assert.Equal((10f, 20f, 1), (moveable.transform.localPosition.x, moveable.transform.localPosition.y, calls));
    }

    [Fact]
    public void KeyPressedActionTellsItsKeyFromOtherKeysAndIgnoresTheMouse()
    {
        Host.Begin("Intro");
        GameTools tools = new GameObject("Tools", typeof(GameTools)).GetComponent<GameTools>();
        List<string> seen = new List<string>();
        // Each pass presses one input, registers a fresh KeyPressedAction and runs a frame: M
        // gives "M", Space gives "other", and the mouse button adds nothing.
        foreach (Action press in new Action[] { () => Input.Press(KeyCode.M), () => Input.Press(KeyCode.Space), () => Input.PressMouseButton(0) })
        {
            press();
            tools.KeyPressedAction(KeyCode.M, () => seen.Add("M"), () => seen.Add("other"));
            Engine.Frame(Host.FrameTime);
        }
        Assert.Equal(new[] { "M", "other" }, seen);
    }

    [Fact]
    public void GoToSceneWithAnEmptyNameStartsNoTransition()
    {
        Host.Begin("Main Menu");
        // A MenuButton on a bare object, given an empty scene name, must leave the scene's
        // transition animator untouched.
        new GameObject("Nowhere", typeof(MenuButton)).GetComponent<MenuButton>().GoToScene("");
        Assert.False(Find<Animator>("Transition").GetBool("Started"));
    }

    [Fact]
    public void TooltipKeepsTheTextOfAnEmptyField()
    {
        Host.Begin("Main Menu");
        DifficultyTooltip tooltip = Find<DifficultyTooltip>("Tooltip");
        // The second call's empty fields keep the first call's gold 10 and items 40 texts, while
        // the description does change to Dos.
        tooltip.SetTexts("Uno", "10", "20", "30", "40");
        tooltip.SetTexts("Dos", "", "", "", "");
        Assert.Equal(("Dos", "10% a la obtencion de oro", "40% de aparicion de objetos raros"), (tooltip.description.text, tooltip.gold.text, tooltip.items.text));
    }

    /// <summary>
    /// A serializable type that has nothing to do with the settings, written into settings.mau to
    /// check that loading refuses it.
    /// </summary>
    [Serializable]
    private class NotSettings { }

    [Fact]
    public void LoadingSettingsWithNoFileLogsAnErrorAndAnotherTypeIsRefused()
    {
        StringWriter errors = new StringWriter();
        // Standard error goes to a captured writer so the missing-file message can be read back.
        Console.SetError(errors);
        Assert.Null(SaveSystem.LoadSettings());
        Assert.Contains("Save file not found", errors.ToString());

        // Without a file the load above gives null; with a file holding a NotSettings it must
        // throw SerializationException instead of returning the wrong object.
        using (FileStream stream = File.Create(Application.persistentDataPath + "/settings.mau"))
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(stream, new NotSettings());
#pragma warning restore SYSLIB0011
        Assert.Throws<SerializationException>(() => SaveSystem.LoadSettings());
    }

    [Fact]
    public void GlitchMovesWithItsIntensityAndCompletesOnceItsDurationHasPassed()
    {
        Host.Begin("Main Menu");
        // Two glitches on objects of their own: with intensity 0 the first must stay at (0, 0),
        // with intensity 1 the second must move on every frame.
        GlitchEffect still = new GameObject("Still", typeof(GlitchEffect)).GetComponent<GlitchEffect>();
        GlitchEffect shaky = new GameObject("Shaky", typeof(GlitchEffect)).GetComponent<GlitchEffect>();
        int completed = 0;
        still.StartGlitch(0.5f, 0, new Vector2(20, 20), null, null);
        shaky.StartGlitch(0.5f, 1, new Vector2(20, 20), null, () => completed++);
        // A first frame starts both; after the 25 frames that follow, completion, which only the
        // shaky one counts, is still 0, and once a further second has passed its 0.5 s duration it
        // is 1.
        Engine.Frame(Host.FrameTime);
        for (int frame = 0; frame < 25; frame++)
        {
            Vector2 before = shaky.GetPosition();
            Engine.Frame(Host.FrameTime);
            Assert.NotEqual((before.x, before.y), (shaky.GetPosition().x, shaky.GetPosition().y));
        }
        Assert.Equal((0f, 0f, 0), (still.GetPosition().x, still.GetPosition().y, completed));
        Do("wait 1");
        Assert.Equal(1, completed);
    }
}
