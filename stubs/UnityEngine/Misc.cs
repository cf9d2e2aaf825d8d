// Stand-in for the smaller Unity engine parts the scripts use: scenes (UnityEngine.SceneManagement),
// audio, immediate-mode GUI, WWW (a real HTTP GET) and the Android bridge (never reached off Android).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene { name = "Main" };

        public static Scene GetActiveScene() => s_Active;

        /// <summary>Single: the scene is reset (DontDestroyOnLoad objects kept) and becomes the active one; Additive: nothing is destroyed.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Debug.Log($"LoadScene {sceneName} ({mode})");
            if (mode == LoadSceneMode.Single)
            {
                Player.ResetScene();
                s_Active = new Scene { name = sceneName };
            }
        }

        /// <summary>The load takes place when the operation is done, by the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { m_OnDone = () => LoadScene(sceneName, mode) };
            Player.Track(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>A looping clip plays until paused or stopped; a clip that does not loop is silent and so ends at once.</summary>
        public bool isPlaying => m_Playing && loop && m_Clip != null && isActiveAndEnabled;
        /// <summary>The last clip played once, for checks of the effects.</summary>
        public AudioClip lastOneShot { get; private set; }

        public void Play() { m_Playing = true; }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle textArea { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        /// <summary>True in the frame the left button is pressed inside rect (GUI space: origin top left, y down).</summary>
        public static bool Button(Rect position, string text)
        {
            var m = Input.mousePosition;
            return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }

    /// <summary>A real HTTP GET, started at construction; as in Unity it is never done in the frame that started it.</summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> m_Task;
        readonly int m_Frame = Time.frameCount;

        public WWW(string url)
        {
            this.url = url;
            m_Task = s_Client.GetByteArrayAsync(url);
        }

        public string url { get; }
        /// <summary>While the request is on its way each poll waits a little real time, so frames keep pace with the network.</summary>
        public bool isDone => Time.frameCount > m_Frame && (m_Task.IsCompleted || WaitBriefly());
        public override bool keepWaiting => !isDone;
        public byte[] bytes => m_Task.IsCompletedSuccessfully ? m_Task.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (m_Task.IsCompletedSuccessfully) return null;
                var e = m_Task.Exception?.GetBaseException();
                return e?.Message ?? "Request cancelled";
            }
        }

        bool WaitBriefly()
        {
            try { return m_Task.Wait(50); }
            catch (AggregateException) { return true; }
        }

    }

    /// <summary>The Android bridge: never reached off Android, so any use says so.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) => throw new PlatformNotSupportedException("AndroidJavaObject " + className + " off Android");
        protected AndroidJavaObject() { }
        public void CallStatic(string methodName, params object[] args) => throw new PlatformNotSupportedException(methodName);
        public T CallStatic<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException(methodName);
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException(fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new PlatformNotSupportedException("AndroidJavaClass " + className + " off Android");
    }
}
