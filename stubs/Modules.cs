// Stand-ins for the Unity engine's camera, audio, video, screen and quality settings, saved
// preferences, UI event system, input values, UnityEvents and TextMeshPro text. Each keeps its
// state plainly; what a player would see or hear is one line on standard output.
namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (clip != null) Engine.Say($"sound: {clip.name}, pitch {pitch:0.00}");
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        static bool full = true;

        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };

        public static bool fullScreen
        {
            get => full;
            set
            {
                full = value;
                Engine.Say($"screen: fullscreen {value}");
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            full = fullscreen;
            Engine.Say($"screen: {width}x{height}, fullscreen {fullscreen}");
        }
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) => Engine.Say($"quality: level {index}");
    }

    public static class PlayerPrefs
    {
        public static void DeleteAll() => Engine.Say($"save data deleted");
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            Engine.Say($"mixer: {name} {value:0.0} dB");
            return true;
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Plays from the start of the scene; time runs in scaled time until Stop.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public double time;
        bool playing = true;

        public void Stop()
        {
            playing = false;
            time = 0;
        }

        void Update()
        {
            if (playing) time += Time.deltaTime;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => current = this;
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The value of an input action, as PlayerInput sends it with a message.
    /// </summary>
    public class InputValue
    {
        readonly object value;
        public InputValue(object value) => this.value = value;
        public T Get<T>() where T : struct => (T)value;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A menu button; the scripts only use this namespace.
    /// </summary>
    public class Button : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }

    public class UnityEvent<T0, T1>
    {
        UnityAction<T0, T1> calls;
        public void AddListener(UnityAction<T0, T1> call) => calls += call;
        public void RemoveListener(UnityAction<T0, T1> call) => calls -= call;
        public void Invoke(T0 arg0, T1 arg1) => calls?.Invoke(arg0, arg1);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color;
    }
}
