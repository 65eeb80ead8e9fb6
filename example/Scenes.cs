// The host's part: the scenes, built in code as Unity's scene files would hold them, with
// placeholder texts and no art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Each scene is code that builds its objects, registered under the scene's name. Engine.Load
/// destroys what isn't persistent and then runs that code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // An unregistered name makes Engine.Load throw KeyNotFoundException, so every name passed
        // to Start or LoadScene must appear here.
        Engine.Scenes["Main Menu"] = MainMenu;
        Engine.Scenes["Settings"] = Settings;
        Engine.Scenes["Loading"] = Loading;
        // Intro is one text at the root, with no canvas or managers built.
        Engine.Scenes["Intro"] = () => UI("IntroText", null, 0, 0, "[Aqui empieza el juego, fuera de este menu]");
    }

    // Sets a serialized field, as a scene file does
    private static T Set<T>(this T component, string field, object value) where T : Component
    {
        // The field is searched on the component's own type, public or private. A wrong name gives
        // null from GetField and then a NullReferenceException, and a value of the wrong type
        // makes SetValue throw ArgumentException. Returning the component lets calls chain.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    // A UI element under parent, with a text when it has one
    private static GameObject UI(string name, Transform parent, float x, float y, string text, params Type[] components)
    {
        GameObject element = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        // A null parent leaves the element at the root.
        element.transform.parent = parent;
        element.transform.localPosition = new Vector3(x, y, 0);
        // Elements built here get a TMP_Text only when given a text, and Look prints only those.
        // An empty string still shows up, while null keeps the element out.
        if (text != null)
            element.AddComponent<TMP_Text>().text = text;
        return element;
    }

    // A hidden panel starts transparent, not interactable and not blocking raycasts
    private static Fadeable Panel(string name, Transform parent, bool shown, string text = null)
    {
        Fadeable panel = UI(name, parent, 0, 0, text, typeof(Fadeable)).GetComponent<Fadeable>();
        CanvasGroup group = panel.GetComponent<CanvasGroup>();
        // Look skips texts under alpha 0, and the pointer can't reach objects under a group that
        // doesn't block raycasts, so a hidden panel hides and shields everything under it.
        group.alpha = shown ? 1 : 0;
        group.interactable = group.blocksRaycasts = shown;
        return panel;
    }

    /// <summary>
    /// Taking any Component as the parent lets a Fadeable or a Transform be passed. onClick is left
    /// out for buttons whose listener is added afterwards.
    /// </summary>
    private static Button Button(string name, Component parent, float y, string text, UnityAction onClick = null)
    {
        Button button = UI(name, parent.transform, 0, y, text, typeof(Button)).GetComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    // The persistent managers object
    private static void Managers()
    {
        GameObject managers = new GameObject("Managers", typeof(MenuDontDestroyOnLoad));
        GameObject transition = new GameObject("Transition", typeof(Animator), typeof(SceneTransition));
        transition.transform.parent = managers.transform;
        Animator fade = transition.GetComponent<Animator>();
        // With the stub Animator, OnFadeStart fires on the first Update while Started is false.
        // Once Started turns true, OnFadeComplete fires after about a second, 60 frames. Each is
        // called on every component of Transition and fires again only after the bool has changed
        // back.
        fade.AddEvent("Started", false, 0, "OnFadeStart");
        fade.AddEvent("Started", true, 1, "OnFadeComplete");
        // The fade animator is SceneChanger's only transition, and the next scene name starts as
        // Main Menu.
        managers.AddComponent<SceneChanger>().Set("transitions", new[] { fade }).nextSceneName = "Main Menu";
        managers.AddComponent<GameManager>();
        managers.AddComponent<GameTools>();
        managers.AddComponent<SaveManager>();
        // Each source sits on its own child object, named so that Look finds the music by the name
        // Music.
        AudioSource Source(string name)
        {
            GameObject source = new GameObject(name, typeof(AudioSource));
            source.transform.parent = managers.transform;
            return source.GetComponent<AudioSource>();
        }
        // The clip names are what SFXManager.GetClip matches; menu is also the musicName given to
        // the MenuManager.
        managers.AddComponent<SFXManager>().Set("musicSource", Source("Music")).Set("effectsSource", Source("Effects")).Set("voiceSource", Source("Voice"))
            .Set("clips", new List<AudioClip> { new AudioClip { name = "tick" }, new AudioClip { name = "glitch" }, new AudioClip { name = "menu" } });
        // One effect setting, which Look reads as index 0 for the post-process state.
        managers.AddComponent<PostProcessVolume>().profile.settings.Add(new PostProcessEffectSettings());
        managers.AddComponent<LightningManager>().Set("postProcessObj", managers);
        VideoPlayer player = managers.AddComponent<VideoPlayer>();
        // One video, intro, 3 seconds long; the stub player ends it after about 180 frames of 1/60
        // second.
        managers.AddComponent<VideoManager>().Set("videoPlayer", player).Set("videos", new List<VideoClip> { new VideoClip { name = "intro", length = 3 } });
    }

    private static void MainMenu()
    {
        Managers();
        MenuManager menu = new GameObject("MenuManager", typeof(MenuManager)).GetComponent<MenuManager>();
        Transform canvas = UI("Canvas", null, 0, 0, null).transform;
        Animator background = UI("Background", canvas, 0, 0, "[Fondo]", typeof(Animator)).GetComponent<Animator>();
        ParticleSystem fireLeft = UI("FireLeft", canvas, -800, -400, "[Fuego]", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        ParticleSystem fireRight = UI("FireRight", canvas, 800, -400, "[Fuego]", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        GameObject logo = UI("Logo", canvas, 0, 0, "[Logo]", typeof(Moveable), typeof(Animator));
        Fadeable pressKeyText = Panel("PressKeyText", canvas, true, "Pulsa cualquier tecla");
        // Panel always places at the origin, so the prompt is moved down afterwards.
        pressKeyText.transform.localPosition = new Vector3(0, -300, 0);

        Fadeable mainMenuPanel = Panel("MainMenuPanel", canvas, true);
        // MainButtons starts hidden, so Play, Settings and Quit are neither printed nor clickable
        // while it stays hidden, even though SecundaryButtons itself is shown.
        Fadeable mainButtons = Panel("MainButtons", mainMenuPanel.transform, false);
        Button("Play", mainButtons, -100, "Jugar", menu.ShowSavesPanel);
        Fadeable secundaryButtons = Panel("SecundaryButtons", mainButtons.transform, true);
        MenuButton settings = Button("Settings", secundaryButtons, -200, "Ajustes").gameObject.AddComponent<MenuButton>();
        // The lambda passes the scene name, which AddListener's no-argument action can't carry.
        settings.GetComponent<Button>().onClick.AddListener(() => settings.GoToScene("Settings"));
        MenuButton quit = Button("Quit", secundaryButtons, -300, "Salir").gameObject.AddComponent<MenuButton>();
        quit.GetComponent<Button>().onClick.AddListener(quit.Quit);

        Fadeable savesPanel = Panel("SavesPanel", canvas, false);
        // Buttons land at y = 200 - 100 * id, so 100, 0 and -100, and each gets its id as a
        // string, "1" to "3".
        for (int id = 1; id <= 3; id++)
            Button("Profile" + id, savesPanel, 200 - 100 * id, "Partida " + id).gameObject.AddComponent<ProfileButton>().Set("profileId", id.ToString());
        Button("BackSaves", savesPanel, -300, "Volver", menu.ReturnToPreviousPanel);

        Fadeable difficultyPanel = Panel("DifficultyPanel", canvas, false);
        Button Difficulty(string name, float y, string text, string description, string gold, string dmgTaken, string dmgDealt, string itemsRate)
        {
            Button button = Button(name, difficultyPanel, y, text);
            // Each button keeps its description and modifiers as strings; Normal passes empty
            // strings for gold and items.
            button.gameObject.AddComponent<DifficultyButton>().Set("description", description).Set("gold", gold)
                .Set("dmgTaken", dmgTaken).Set("dmgDealt", dmgDealt).Set("itemsRate", itemsRate);
            return button;
        }
        Button[] difficultyButtons =
        {
            Difficulty("Easy", 100, "Facil", "Para disfrutar de la historia", "+50", "50", "150", "+25"),
            Difficulty("Normal", 0, "Normal", "El reto pensado para el juego", "", "100", "100", ""),
            Difficulty("Hard", -100, "Dificil", "Solo para los mas valientes", "-25", "200", "75", "-50"),
        };
        Button("BackDifficulty", difficultyPanel, -300, "Volver", menu.ReturnToPreviousPanel);
        Fadeable tooltip = Panel("Tooltip", difficultyPanel.transform, false);
        // Tooltip lines start with empty text at x = 400, so Look prints them with empty quotes
        // whenever the tooltip is shown.
        TMP_Text Line(string name, float y) => UI(name, tooltip.transform, 400, y, "").GetComponent<TMP_Text>();
        DifficultyTooltip texts = tooltip.gameObject.AddComponent<DifficultyTooltip>();
        texts.description = Line("TooltipDescription", 100);
        texts.gold = Line("TooltipGold", 50);
        texts.dmgTaken = Line("TooltipDmgTaken", 0);
        texts.dmgDealt = Line("TooltipDmgDealt", -50);
        texts.items = Line("TooltipItems", -100);

        GameObject screenCover = UI("ScreenCover", canvas, 0, 0, "[Pantalla negra]");
        // Inactive, so Look skips it and the pointer can't reach it until it is activated.
        screenCover.SetActive(false);

        // Names are matched as spelled, secundaryButtons and difficultyToolip included. The two
        // GlitchEffect components are added here, to the difficulty panel and the tooltip.
        menu.Set("pressKeyText", pressKeyText).Set("mainButtons", mainButtons).Set("secundaryButtons", secundaryButtons)
            .Set("mainMenuPanel", mainMenuPanel).Set("difficultyPanel", difficultyPanel).Set("savesPanel", savesPanel)
            .Set("logo", logo).Set("targetLogoPos", new Vector3(0, 350, 0)).Set("musicName", "menu")
            .Set("difficultyToolip", tooltip.gameObject).Set("bgAnimator", background).Set("firePSRight", fireRight).Set("firePSLeft", fireLeft)
            .Set("difficultyButtons", difficultyButtons).Set("glitchables", new[] { difficultyPanel.gameObject.AddComponent<GlitchEffect>(), tooltip.gameObject.AddComponent<GlitchEffect>() })
            .Set("intensity", 0.1f).Set("screenCover", screenCover);
    }

    private static void Settings()
    {
        Transform canvas = UI("Canvas", null, 0, 0, null).transform;
        // Each control is a UI element on the canvas at x 0, with its label as text, so Look
        // prints it together with its value.
        T Control<T>(string name, float y, string text) where T : Behaviour => UI(name, canvas, 0, y, text, typeof(T)).GetComponent<T>();
        Slider music = Control<Slider>("MusicVolume", 300, "Musica");
        Slider effects = Control<Slider>("EffectsVolume", 250, "Efectos");
        Slider voice = Control<Slider>("VoiceVolume", 200, "Voces");
        music.value = effects.value = voice.value = 0.8f;
        Dropdown quality = Control<Dropdown>("Quality", 100, "Calidad");
        quality.value = 2;
        Dropdown resolution = Control<Dropdown>("Resolution", 50, "Resolucion");
        resolution.value = 1;
        Toggle fullScreen = Control<Toggle>("FullScreen", 0, "Pantalla completa");
        Toggle postProcess = Control<Toggle>("PostProcess", -50, "Postprocesado");
        fullScreen.isOn = postProcess.isOn = true;
        new GameObject("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>()
            .Set("musicSlider", music).Set("effectsSlider", effects).Set("voiceSlider", voice)
            .Set("qualityDropdown", quality).Set("resolutionDropdown", resolution)
            .Set("fullScreenToggle", fullScreen).Set("postProcessToggle", postProcess);

        // SaveManager.MyInstance is looked up at click time, not while the scene is built.
        Button("Save", canvas, -150, "Guardar", () => SaveManager.MyInstance.SaveSettings());
        MenuButton back = Button("Back", canvas, -200, "Volver").gameObject.AddComponent<MenuButton>();
        back.GetComponent<Button>().onClick.AddListener(() => back.GoToScene("Main Menu"));
        Button("Controls", canvas, -300, "Controles").gameObject.AddComponent<SettingsButton>().component =
            Panel("ControlsPanel", canvas, false, "M: volver al menu principal");
        Button("Credits", canvas, -350, "Creditos").gameObject.AddComponent<SettingsButton>().component =
            Panel("CreditsPanel", canvas, false, "Creditos del juego");
    }

    private static void Loading()
    {
        Managers();
        UI("LoadingText", null, 0, 0, "Cargando...");
        new GameObject("LoadingManager", typeof(LoadingManager));
    }
}
