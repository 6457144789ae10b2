// Stand-in for Unity's assets and media components: Sprite, AudioClip and Material are named blank
// placeholders (there is no art); SpriteAtlas finds its sprites by name; AudioSource has no sound
// device and only keeps what is playing; Animator keeps its state and ends a clip in its
// animation event, a method sent to the object when the clip's length has run at its speed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public partial class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public partial class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>Seconds into the clip; no sound plays, so it stays where it was set.</summary>
        public float time { get; set; }

        public bool isPlaying { get; private set; }

        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void PlayOneShot(AudioClip shot)
        {
            lastOneShot = shot;
        }

        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            lastOneShot = shot;
        }
    }

    public partial class Animator : Behaviour
    {
        [Serializable]
        public class Clip
        {
            public string state;
            public float length;
            public string eventMethod;
            public bool loop;
        }

        [SerializeField]
        List<Clip> clips = new List<Clip>();
        [SerializeField]
        string defaultStateName;

        float stateTime;
        bool eventSent;
        bool playing;

        public float speed { get; set; }

        public string currentState { get; private set; }

        public Animator()
        {
            speed = 1f;
        }

        /// <summary>Host: a clip of this state, ending in an animation event when eventMethod is given.</summary>
        public void AddClip(string state, float length, string eventMethod = null, bool loop = false)
        {
            clips.Add(new Clip { state = state, length = length, eventMethod = eventMethod, loop = loop });
        }

        /// <summary>Host: the state that plays when the object is first active.</summary>
        public string defaultState { get { return defaultStateName; } set { defaultStateName = value; } }

        public void Play(string stateName)
        {
            currentState = stateName;
            stateTime = 0;
            eventSent = false;
            playing = true;
        }

        public void StopPlayback()
        {
            playing = false;
        }

        void Start()
        {
            if (currentState == null && defaultStateName != null) {
                Play(defaultStateName);
            }
        }

        void Update()
        {
            if (!playing) {
                return;
            }
            stateTime += Time.deltaTime * speed;
            Clip clip = clips.Find(c => c.state == currentState);
            if (clip != null && !clip.loop && !eventSent && stateTime >= clip.length) {
                eventSent = true;
                if (clip.eventMethod != null) {
                    gameObject.SendMessage(clip.eventMethod);
                }
            }
        }
    }
}

namespace UnityEngine.U2D
{
    public partial class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public SpriteAtlas(IEnumerable<Sprite> all)
        {
            foreach (Sprite s in all) {
                sprites[s.name] = s;
            }
        }

        public Sprite GetSprite(string name)
        {
            Sprite s;
            return sprites.TryGetValue(name, out s) ? s : null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;

        public Scene(string name)
        {
            sceneName = name;
        }

        public string name { get { return sceneName; } }
    }

    public partial class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene()
        {
            return EngineHost.ActiveScene;
        }

        /// <summary>Loads at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestScene(sceneName, 0);
        }

        /// <summary>Loads at the end of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            EngineHost.RequestScene(sceneName, 1);
            return new AsyncOperation();
        }

        internal static void RaiseActiveSceneChanged(Scene old, Scene loaded)
        {
            if (activeSceneChanged != null) {
                activeSceneChanged(old, loaded);
            }
        }
    }
}
