// Stand-in for the Unity engine: the host side, which the Unity player would be. It runs the frames,
// holds the scene, the layer names and the scenes' builders, and takes the keys and clicks.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        // The layer names of the project's settings, by layer number.
        public static readonly string[] layers = new string[32];
        // The builder of each scene, by build index.
        public static readonly List<System.Action> scenes = new List<System.Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static int? sceneToLoad;

        public static IReadOnlyList<GameObject> Scene => objects;

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public int frame;
            public float time;
        }

        // Empties the scene and starts time again.
        public static void Clear()
        {
            Empty();
            Time.frameCount = 0;
            Press();
        }

        static void Empty()
        {
            foreach (var o in objects.ToArray()) o.Kill();
            doomed.Clear();
            routines.Clear();
            invokes.Clear();
            Physics.Clear();
            sceneToLoad = null;
        }

        // These keys are held from the next frame on, and pressed in it.
        public static void Press(params KeyCode[] keys)
        {
            Input.held = new HashSet<KeyCode>(keys);
            Input.pressed = new HashSet<KeyCode>(keys);
        }

        // The left mouse button is clicked at this point of the screen in the next frame.
        public static void Click(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.clicked = true;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)System.MathF.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        // As in Unity, what is made during a frame starts in the next one.
        public static void Frame()
        {
            StartDue();
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(i);
                if (i.owner) i.owner.Call(i.method);
            }
            foreach (var r in routines.ToArray())
            {
                if (!r.owner) routines.Remove(r);
                else if (routines.Contains(r) && Time.frameCount > r.frame && Time.time >= r.time - 1e-4f) Step(r);
            }
            foreach (var d in doomed.Where(d => d.time <= Time.time + 1e-4f).ToArray())
            {
                doomed.Remove(d);
                d.obj.Kill();
            }
            if (sceneToLoad is int scene)
            {
                Empty();
                scenes[scene]();
            }
            Time.frameCount++;
            Input.pressed.Clear();
            Input.clicked = false;
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void StartDue()
        {
            foreach (var b in Behaviours().Where(b => b.awake && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
        }

        static void Send(string message)
        {
            foreach (var b in Behaviours().Where(b => b.started && b)) b.Call(message);
        }

        // A coroutine runs at once up to its first yield.
        internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        // WaitForSeconds waits by Time.time, anything else one frame.
        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount;
            r.time = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }
}
