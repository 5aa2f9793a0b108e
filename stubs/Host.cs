// The host's part of the engine stand-in (not Unity): it keeps the scene's objects, sends the
// messages, runs fixed frames of 1/50 s, loads the scenes that the start program registers,
// and takes the typed commands that stand in for a screen and touch: show, click, wait, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn
{
    public static class Host
    {
        /// <summary>
        /// Every frame here lasts exactly this long in real time, so deltaTime is Step times
        /// timeScale; in Unity, frame lengths vary from frame to frame.
        /// </summary>
        public const float Step = 0.02f;

        public static TextWriter Out = Console.Out;
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static string pendingScene;
        internal static string activeScene = "";
        internal static bool building;
        internal static long frame;
        static int loads;
        internal static double gameTime, realTime;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<Collider> colliders = new List<Collider>();
        static long collidersFrame = -1;

        public static string ActiveScene
        {
            get { return activeScene; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// A new run of the game: everything from an earlier run goes, time starts again, the
        /// player prefs are read again, then the first scene loads and one frame runs.
        /// </summary>
        public static void Boot(string firstScene)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
                DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            frame = 0;
            gameTime = realTime = 0;
            Time.timeScale = 1f;
            PlayerPrefs.Reload();
            DG.Tweening.Tween.running.Clear();
            Exceptions.Clear();
            LoadNow(firstScene);
            Frame();
        }

        /// <summary>
        /// Takes a built object out of the scene: it gets no messages and serves as a prefab.
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                MakePrefab(child.gameObject);
        }

        public static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = Step;
            Time.deltaTime = Step * Time.timeScale;
            gameTime += Time.deltaTime;
            realTime += Step;
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate, which Unity
            // also calls, never reach a behaviour here.
            foreach (Behaviour b in Behaviours())
            {
                if (!b.destroyed && b.live && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in Behaviours())
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled)
                    Send(b, "Update");
            }
            // OnTriggerStay reaches only the trigger's own behaviours, once per frame for each
            // overlapping box, with no Rigidbody needed. Unity sends it to both objects during its
            // physics steps, and only when one of them has a Rigidbody.
            foreach (Collider trigger in Colliders().Where(c => c.isTrigger).ToList())
            {
                foreach (Collider other in Colliders().Where(c => c.gameObject != trigger.gameObject && c.bounds.Intersects(trigger.bounds)).ToList())
                {
                    foreach (Behaviour b in trigger.gameObject.components.OfType<Behaviour>().Where(b => b.live).ToList())
                        Send(b, "OnTriggerStay", other);
                }
            }
            DG.Tweening.Tween.StepAll(Time.deltaTime);
            foreach (MonoBehaviour m in Behaviours().OfType<MonoBehaviour>())
            {
                if (!m.destroyed && m.gameObject.activeInHierarchy)
                    m.StepCoroutines();
            }
            EndOfFrame();
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        /// <summary>
        /// Sends OnApplicationQuit, as when the program ends.
        /// </summary>
        public static void Quit()
        {
            foreach (Behaviour b in Behaviours().Where(b => b.live).ToList())
                Send(b, "OnApplicationQuit");
        }

        /// <summary>
        /// The scene's name, then every active Text, TextMesh, Button, Slider and partly filled Image
        /// by path.
        /// </summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene " + activeScene);
            foreach (var (go, path) in Paths())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is Text text)
                        sb.AppendLine("text   " + path + ": " + text.text);
                    else if (c is TextMesh mesh)
                        sb.AppendLine("text3d " + path + ": " + mesh.text);
                    else if (c is Button button)
                        sb.AppendLine("button " + path + (button.interactable ? "" : " (off)"));
                    else if (c is Slider slider)
                        sb.AppendLine("slider " + path + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
                    else if (c is Image image && image.fillAmount < 1f)
                        sb.AppendLine("fill   " + path + ": " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Presses the button at that path if it can be pressed, then runs the frame the touch falls
        /// in (and the next one when that frame loaded a scene).
        /// </summary>
        public static string Click(string path)
        {
            GameObject go = Find(path);
            Button button = go == null ? null : go.GetComponent<Button>();
            if (button == null)
                return "no button at " + path;
            if (!go.activeInHierarchy)
                return path + " is hidden";
            if (!button.interactable)
                return path + " cannot be pressed";
            int loaded = loads;
            try
            {
                // The listeners are invoked directly, so no pointer event or EventSystem handler
                // runs as it would in Unity.
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Report(e);
            }
            Frame();
            if (loaded != loads)
                Frame();
            return "clicked " + path;
        }

        /// <summary>
        /// The object at a path as Show prints it: names joined with '/', a second sibling of the
        /// same name marked "#2", a third "#3" and so on.
        /// </summary>
        public static GameObject Find(string path)
        {
            return Paths().Where(p => p.path == path).Select(p => p.go).FirstOrDefault();
        }

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                string arg = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
                if (line == "show")
                    output.Write(Show());
                else if (line.StartsWith("click "))
                    output.WriteLine(Click(arg));
                else if (line.StartsWith("wait ") && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    Wait(seconds);
                    output.WriteLine("waited " + arg + " s");
                }
                else if (line == "quit")
                    break;
                else if (line.Length > 0)
                    output.WriteLine("commands: show, click PATH, wait SECONDS, quit");
            }
            Quit();
        }

        static IEnumerable<(GameObject go, string path)> Paths()
        {
            var result = new List<(GameObject, string)>();
            AddPaths(objects.Where(o => !o.destroyed && o.transform.parent == null).ToList(), "", result);
            return result;
        }

        static void AddPaths(List<GameObject> siblings, string prefix, List<(GameObject, string)> result)
        {
            var seen = new Dictionary<string, int>();
            foreach (GameObject go in siblings)
            {
                seen[go.name] = seen.TryGetValue(go.name, out int n) ? n + 1 : 1;
                string path = prefix + go.name + (seen[go.name] > 1 ? "#" + seen[go.name] : "");
                result.Add((go, path));
                AddPaths(go.transform.children.Select(t => t.gameObject).Where(c => !c.destroyed).ToList(), path + "/", result);
            }
        }

        internal static void Print(string line)
        {
            Out.WriteLine(line);
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Exceptions.Add(e);
            Print("exception: " + e);
        }

        internal static List<Collider> Colliders()
        {
            if (collidersFrame != frame)
            {
                collidersFrame = frame;
                colliders = objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            }
            return colliders.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
        }

        static List<Behaviour> Behaviours()
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<Behaviour>()).ToList();
        }

        internal static void AddToScene(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (Transform child in go.transform.children)
                AddToScene(child.gameObject);
        }

        internal static MethodInfo FindMessage(Type type, string name, int arguments)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(UnityEngine.Object); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
                }
                messages[(type, name)] = found;
            }
            return found;
        }

        static void Send(Behaviour b, string message, params object[] args)
        {
            MethodInfo method = FindMessage(b.GetType(), message, args.Length);
            if (method == null)
                return;
            try
            {
                method.Invoke(b, args);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (!go.inScene || building || was == go.activeInHierarchy)
                return;
            if (was)
                Deactivate(go);
            else
                Activate(go);
        }

        /// <summary>
        /// Awake (once) and OnEnable for each behaviour of the object, then of its active children.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (!b.destroyed && go.activeInHierarchy)
                    Wake(b);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                    Activate(child.gameObject);
            }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
                SetLive(b, true);
        }

        internal static void SetLive(Behaviour b, bool live)
        {
            if (b.live == live)
                return;
            b.live = live;
            Send(b, live ? "OnEnable" : "OnDisable");
        }

        static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                SetLive(b, false);
                (b as MonoBehaviour)?.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                Deactivate(go);
            SendDestroy(go);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => b.awoken).ToList())
                Send(b, "OnDestroy");
            foreach (Transform child in go.transform.children.ToList())
                SendDestroy(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                List<GameObject> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (GameObject go in batch)
                    DestroyNow(go);
            }
            objects.RemoveAll(o => o.destroyed);
            // A requested scene replaces the current one at the end of the frame that asked for
            // it, and its objects are woken at once; Unity finishes a single-mode LoadScene in the
            // next frame.
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes what
        /// the builder made, so their fields are set first, as in a loaded scene.
        /// </summary>
        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no such scene");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList())
                DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            activeScene = name;
            loads++;
            int first = objects.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in objects.Skip(first).Where(o => o.transform.parent == null && o.activeSelf).ToList())
                Activate(root);
            EndOfFrame();
        }
    }
}
