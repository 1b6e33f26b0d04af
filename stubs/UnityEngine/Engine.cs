// Stand-in simples do motor Unity: o laço de quadros que o host chama, entrada, saída e cenas.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int framesPerSecond = 50;
        public const float deltaTime = 1f / framesPerSecond;
        public static readonly List<Action> scenes = new List<Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int frame;
        public static bool quit;
        internal static int activeScene, sceneToLoad = -1;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, int dueFrame)> destroys = new List<(Object, int)>();

        public static float time => (float)frame / framesPerSecond;

        // Começa a jogar do zero: a cena 0, com a semente fixa
        public static void Begin()
        {
            frame = 0;
            quit = false;
            // Random is seeded with 7 on every start, so each run repeats the same choices,
            // whereas Unity seeds it differently on each launch.
            Random.generator = new System.Random(7);
            Input.axes.Clear();
            Load(0);
        }

        // Objetos que entram em jogo recebem Awake
        public static void Play(params GameObject[] entering)
        {
            foreach (GameObject o in entering)
            {
                objects.Add(o);
                Send(o, "Awake");
            }
        }

        public static void Frame()
        {
            foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            List<MonoBehaviour> live = Components<MonoBehaviour>();
            // FixedUpdate runs exactly once per frame here, whereas Unity may run it zero or
            // several times in a frame.
            live.ForEach(b => Call(b, "FixedUpdate"));
            Physics2D.Step();
            live.ForEach(b => Call(b, "Update"));
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner)
                {
                    coroutines.Remove(c);
                }
                else
                {
                    c.Step();
                }
            }
            live.ForEach(b => Call(b, "LateUpdate"));

            // Sai da vista da câmera: OnBecameInvisible
            Camera camera = Camera.main;
            foreach (SpriteRenderer r in Components<SpriteRenderer>())
            {
                // Visibility is judged here by the transform's point inside the main camera's
                // rectangle, whereas Unity uses the renderer's bounds against any camera.
                bool seen = camera.Sees(r.transform.position);
                if (r.visible && !seen)
                {
                    Send(r.gameObject, "OnBecameInvisible");
                }
                r.visible = seen;
            }

            // Fim do quadro: destruições, troca de cena e entrada solta
            foreach (var due in destroys.Where(d => d.dueFrame <= frame).ToList())
            {
                destroys.Remove(due);
                due.obj.destroyed = true;
                objects.Remove(due.obj as GameObject);
            }
            if (sceneToLoad >= 0)
            {
                Load(sceneToLoad);
            }
            Input.pressed.Clear();
            frame++;
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, frame + (int)MathF.Round(t * framesPerSecond)));

        private static void Load(int index)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            activeScene = index;
            sceneToLoad = -1;
            scenes[index]();
        }

        public static List<T> Components<T>() => objects.SelectMany(o => o.components.OfType<T>()).ToList();

        // Mensagens vão pelo nome a cada MonoBehaviour do objeto, privadas também
        internal static void Send(GameObject o, string message, object arg = null) => o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, arg));

        internal static void Call(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, arg == null ? null : new[] { arg });
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // O host põe aqui o que foi apertado neste quadro e os eixos seguros
        public static readonly HashSet<string> pressed = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetMouseButtonDown(int button) => pressed.Contains("Mouse" + button);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
