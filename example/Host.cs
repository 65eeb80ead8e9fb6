// The host's part: the frame loop at 60 frames a second of game time, driven by commands read one
// a line, and the screen printed as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame of game time in seconds. Every frame the host runs advances by this, so 60 frames
    /// make one second.
    /// </summary>
    public const float FrameTime = 1f / 60;

    public static void Main(string[] args)
    {
        // Without an argument the menu scene is started. Begin plays one frame, so the scene's
        // Start methods have run before the first command is read.
        Begin(args.Length > 0 ? args[0] : "Main Menu");
        string line;
        // The loop ends at the end of input, or once Application.Quit has set Engine.Quitting.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Only FormatException, which a bad number or bool raises, is caught and reported;
                // any other exception ends the program.
                Run(line);
            }
            catch (FormatException)
            {
                Console.WriteLine("Not a value: " + line);
            }
        }
    }

    // Loads the first scene and plays its first frame
    public static void Begin(string scene)
    {
        // Invariant culture makes parsing take a dot as the decimal sign and makes printed values
        // use one, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Start(scene);
        Engine.Frame(FrameTime);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), name = words.ElementAtOrDefault(1), value = words.ElementAtOrDefault(2);
        if (command == "look")
            Look();
        else if (command == "wait" && name != null)
        {
            // Seconds become whole frames: "wait 1.5" runs Math.Round(90) = 90 frames, and "wait
            // 0.005" rounds 0.3 down to none. A quit stops the run early.
            for (int frames = (int)Math.Round(float.Parse(name) * 60); frames > 0 && !Engine.Quitting; frames--)
                Engine.Frame(FrameTime);
        }
        else if (command == "key" && Enum.TryParse(name, true, out KeyCode key))
        {
            // Key names match without regard to case. The key stays pressed only for the one frame
            // that follows, since Frame clears input at its end.
            Input.Press(key);
            Engine.Frame(FrameTime);
        }
        else if (command is "click" or "enter" or "exit" || command == "set" && value != null)
        {
            GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name);
            if (target == null)
                Console.WriteLine("Nothing is called " + name);
            else if (!target.activeInHierarchy || !Above(target).All(group => group.blocksRaycasts))
                Console.WriteLine("The pointer can't reach " + name);
            else
            {
                Point(command, target, value);
                Engine.Frame(FrameTime);
            }
        }
        else if (command != null)
            Console.WriteLine("Unknown command: " + line);
    }

    /// <summary>
    /// A click presses mouse button 0, which also counts as any key that frame, and clicks every
    /// Button on the target. Set parses the value once for each Slider, Dropdown and Toggle
    /// present, so a bad value throws FormatException.
    /// </summary>
    private static void Point(string command, GameObject target, string value)
    {
        if (command == "click")
        {
            Input.PressMouseButton(0);
            foreach (Button button in target.GetComponents<Button>())
                button.OnPointerClick(new PointerEventData());
        }
        foreach (IPointerEnterHandler handler in command == "enter" ? target.GetComponents<IPointerEnterHandler>() : [])
            handler.OnPointerEnter(new PointerEventData());
        foreach (IPointerExitHandler handler in command == "exit" ? target.GetComponents<IPointerExitHandler>() : [])
            handler.OnPointerExit(new PointerEventData());
        if (command != "set")
            return;
        if (target.GetComponent<Slider>() is Slider slider)
            slider.value = float.Parse(value);
        if (target.GetComponent<Dropdown>() is Dropdown dropdown)
            dropdown.value = int.Parse(value);
        if (target.GetComponent<Toggle>() is Toggle toggle)
            toggle.isOn = bool.Parse(value);
    }

    // The CanvasGroups on the object and above it
    private static IEnumerable<CanvasGroup> Above(GameObject target)
    {
        for (Transform t = target.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group)
                yield return group;
    }

    // Where the player sees it: its position added to its parents'
    private static Vector3 OnScreen(Transform t) =>
        t.parent == null ? t.localPosition : OnScreen(t.parent) + t.localPosition;

    // The scene and the screen's state, then each object a player would see
    private static void Look()
    {
        // Post-processing shows as on only when the first effect setting of the volume found is
        // active.
        PostProcessVolume volume = UnityEngine.Object.FindObjectOfType<PostProcessVolume>();
        AudioSource music = Engine.Objects.FirstOrDefault(o => o.name == "Music")?.GetComponent<AudioSource>();
        Console.WriteLine($"== {SceneManager.GetActiveScene().name} | {Screen.width}x{Screen.height} {(Screen.fullScreen ? "full screen" : "windowed")}"
            + $" | quality {QualitySettings.GetQualityLevel()} | post-process {(volume != null && volume.profile.settings[0].active ? "on" : "off")}"
            + $" | music {(music != null && music.isPlaying ? music.clip.name + " at " + music.volume : "off")}");
        // Texts are listed in creation order and skipped when inactive or under a CanvasGroup with
        // alpha 0; raycast blocking is not checked here.
        foreach (GameObject seen in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<TMP_Text>() != null && Above(o).All(group => group.alpha > 0)))
        {
            string line = $"{seen.name} {OnScreen(seen.transform)} \"{seen.GetComponent<TMP_Text>().text}\"";
            string state = seen.GetComponent<Slider>()?.value.ToString() ?? seen.GetComponent<Dropdown>()?.value.ToString() ?? seen.GetComponent<Toggle>()?.isOn.ToString();
            if (state != null)
                line += " = " + state;
            if (seen.GetComponent<Button>() is Button button && !button.IsInteractable())
                line += " disabled";
            Console.WriteLine(line);
        }
    }
}
