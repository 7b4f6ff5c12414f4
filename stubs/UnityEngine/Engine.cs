// Stand-in for the Unity engine: the frame loop, time, application, screen, input and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>The one frame-loop entry the host and the tests call.</summary>
    public static class Engine
    {
        /// <summary>Per-frame hooks of the other stand-ins (timers, tweens), given the frame's dt.</summary>
        public static event Action<float> onFrame;
        public static event Action<bool> onPause, onFocus;
        public static event Action onQuit, onReset;

        public static void Tick(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Physics.Step(Time.deltaTime);
            Messages.Frame();
            onFrame?.Invoke(dt);
        }

        public static void Pause(bool paused)
        {
            Messages.Broadcast("OnApplicationFocus", !paused);
            onFocus?.Invoke(!paused);
            Messages.Broadcast("OnApplicationPause", paused);
            onPause?.Invoke(paused);
        }

        public static void Quit()
        {
            Messages.Broadcast("OnApplicationQuit");
            onQuit?.Invoke();
        }

        /// <summary>Drops every object and every stand-in's state, as a new start of the app would.</summary>
        public static void Reset()
        {
            foreach (var root in Messages.Roots()) root.DestroyTree();
            Messages.s_Live.Clear();
            onReset?.Invoke();
            onFrame = null; onPause = null; onFocus = null; onQuit = null;
            Time.timeScale = 1;
            PlayerPrefs.s_Values = null;
            Physics.s_Colliders.Clear();
            Physics.s_Bodies.Clear();
            Physics.s_Touching.Clear();
            UnityEngine.EventSystems.EventSystem.current.pointerTargets.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Always no connection in this stub; Unity reports the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static string lastOpenedURL { get; private set; }
        /// <summary>Opens nothing: it reports the address.</summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("[OpenURL] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed 1080 by 1920 here; Unity gives the current screen resolution in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        /// <summary>
        /// Settable here; in Unity it is read-only and follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values == null)
                    s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                return s_Values;
            }
        }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Writes the file on every SetInt, unlike Unity, which writes changes on
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}

// The code only names these namespaces in using lines: one placeholder type makes each exist.
namespace UnityEngine.Scripting { public class Placeholder { } }
namespace UnityEngine.Serialization { public class Placeholder { } }
namespace UnityEngine.SceneManagement { public class Placeholder { } }
namespace UnityEngine.SocialPlatforms.Impl { public class Placeholder { } }
