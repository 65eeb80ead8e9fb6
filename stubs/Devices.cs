// Stand-in for the Unity engine: screen, quality, animation, canvas groups, particles, sound,
// video and post-processing. The sound and video devices are not real: a clip that starts prints
// one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 },
            new Resolution { width = 3840, height = 2160 },
        };

        /// <summary>
        /// The new size and mode take effect at once here, while Unity applies a resolution change
        /// only when the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        private static int level;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly List<ClipEvent> events = new List<ClipEvent>();

        private class ClipEvent
        {
            public string parameter, method;
            public bool value, fired;
            public float seconds, elapsed;
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        // A clip's animation event, set up by the scene: while the bool parameter has the value,
        // after the seconds the method is called on this object's components
        public void AddEvent(string parameter, bool value, float seconds, string method) =>
            events.Add(new ClipEvent { parameter = parameter, value = value, seconds = seconds, method = method });

        /// <summary>
        /// Unity's Animator has no AddEvent and plays clips. This stub plays none and only fires
        /// the added events from elapsed time while a bool parameter holds its value, once per
        /// stretch.
        /// </summary>
        private void Update()
        {
            foreach (ClipEvent clipEvent in events)
            {
                if (GetBool(clipEvent.parameter) != clipEvent.value)
                {
                    clipEvent.elapsed = 0;
                    clipEvent.fired = false;
                    continue;
                }
                if (!clipEvent.fired && clipEvent.elapsed >= clipEvent.seconds)
                {
                    clipEvent.fired = true;
                    foreach (Component component in gameObject.components.ToList())
                        Engine.Call(component, clipEvent.method);
                }
                clipEvent.elapsed += Time.deltaTime;
            }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[sound] {gameObject.name}: {clip.name}");
        }

        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[sound] {gameObject.name}: {clip.name}");

        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public VideoClip clip;
        public bool isPlaying { get; private set; }
        private double time;

        public void Play()
        {
            isPlaying = true;
            time = 0;
            Console.WriteLine($"[video] {clip.name}");
        }

        private void Update()
        {
            if (!isPlaying)
                return;
            time += Time.deltaTime;
            if (time >= clip.length)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings
    {
        public bool active = true;
    }

    public class PostProcessProfile
    {
        public readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
    }

    public class PostProcessVolume : Behaviour
    {
        public PostProcessProfile profile = new PostProcessProfile();
    }
}
