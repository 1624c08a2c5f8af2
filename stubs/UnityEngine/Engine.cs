// Stand-in for the Unity player loop, and the host's side of the engine stand-in: the host (the
// example or a test) steps frames, sends focus, sets input, platform and screen, and resets it all.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Action> messages = new List<Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int frame;
        private static float scaledTime;

        /// <summary>Runs one frame of the given length: Start, Update, then the coroutines.</summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.realtimeSinceStartup += seconds;
            Time.realDeltaTime = seconds;
            Time.timeSinceLevelLoad += Time.deltaTime;
            scaledTime += Time.deltaTime;
            var pending = messages.ToArray();
            messages.Clear();
            foreach (var message in pending)
                message();
            var live = LiveBehaviours();
            foreach (var behaviour in live.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
            foreach (var behaviour in live.Where(b => b.enabled && b.started && b.gameObject.activeInHierarchy))
                Call(behaviour, "Update", null);
            foreach (var behaviour in live)
                foreach (var routine in behaviour.routines.ToArray())
                    if (frame >= routine.frame && scaledTime >= routine.time - 1e-4f && behaviour.routines.Contains(routine))
                        Resume(behaviour, routine);
            Input.keysDown.Clear();
            var doomed = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var obj in doomed)
                DestroyNow(obj);
        }

        /// <summary>Steps frames of the given length until that much time has passed.</summary>
        public static void Run(float seconds, float frameLength = 0.1f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += frameLength)
                Step(frameLength);
        }

        public static void Focus(bool focus)
        {
            foreach (var behaviour in LiveBehaviours())
                Call(behaviour, "OnApplicationFocus", focus);
        }

        // The awoken scripts on active objects, as they are at the call.
        private static List<MonoBehaviour> LiveBehaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
        }

        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetButton(string button, bool held) { Input.buttons[button] = held; }
        public static void SetJoystickNames(params string[] names) { Input.joysticks = names; }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && Input.keys.Add(key))
                Input.keysDown.Add(key);
            if (!held)
                Input.keys.Remove(key);
        }

        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        /// <summary>A native plugin's UnitySendMessage: delivered to the object on the next frame.</summary>
        public static void SendMessageNextFrame(GameObject target, string methodName, string message)
        {
            messages.Add(() => { if (target != null) target.SendMessage(methodName, message); });
        }

        public static void Reset()
        {
            foreach (var obj in objects)
            {
                obj.destroyed = true;
                obj.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            toDestroy.Clear();
            messages.Clear();
            frame = 0;
            scaledTime = 0f;
            Time.timeScale = 1f;
            Time.deltaTime = Time.realDeltaTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0f;
            Input.axes.Clear();
            Input.buttons.Clear();
            Input.keys.Clear();
            Input.keysDown.Clear();
            Input.joysticks = new string[0];
            PlayerPrefs.values.Clear();
            Application.platform = RuntimePlatform.WindowsPlayer;
            Application.loadedLevelName = "";
            SetScreen(800, 480, 240f);
            Social.ReportedScores.Clear();
            UICamera.selectedObject = null;
        }

        internal static void Resume(MonoBehaviour owner, Routine routine)
        {
            if (!Invoke(() => routine.iterator.MoveNext()))
            {
                owner.routines.Remove(routine);
                return;
            }
            var wait = routine.iterator.Current as WaitForSeconds;
            routine.frame = frame + 1;
            // Any yielded value other than WaitForSeconds, a nested coroutine included, waits
            // exactly one frame here. Unity instead waits for a yielded coroutine to finish.
            routine.time = wait == null ? 0f : scaledTime + wait.seconds;
        }

        /// <summary>Calls a message method (public or not) on a component; false when it has none.</summary>
        internal static bool Call(Component component, string methodName, object value)
        {
            var method = Find(component.GetType(), methodName);
            if (method == null)
                return false;
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            var result = Invoke(() => method.Invoke(component, args));
            var routine = result as System.Collections.IEnumerator;
            if (routine != null && component is MonoBehaviour)
                ((MonoBehaviour)component).StartCoroutine(routine);
            return true;
        }

        private static MethodInfo Find(Type type, string methodName)
        {
            string key = type.FullName + ":" + methodName;
            MethodInfo method;
            if (methods.TryGetValue(key, out method))
                return method;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            return methods[key] = method;
        }

        private static T Invoke<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a script method is rethrown with its original stack and
                // leaves Step, so the rest of that frame does not run: other scripts, coroutines
                // and deferred destroys. Unity instead logs the exception and carries on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Activate(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake", null);
            }
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && component.gameObject.activeInHierarchy && !component.destroyed)
                Call(component, "OnEnable", null);
        }

        private static void Deactivate(Component component)
        {
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && behaviour.awoken)
                Call(component, "OnDisable", null);
            component.routines.Clear();
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (was != go.activeInHierarchy)
                Walk(go.transform, go.activeInHierarchy);
        }

        private static void Walk(Transform t, bool activating)
        {
            foreach (var component in t.gameObject.components.ToArray())
                if (activating) Activate(component); else Deactivate(component);
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf)
                    Walk(t.GetChild(i), activating);
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null))
                toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            var component = obj as Component;
            if (component != null)
            {
                if (component.gameObject.activeInHierarchy)
                    Deactivate(component);
                Call(component, "OnDestroy", null);
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            var go = (GameObject)obj;
            if (go.activeInHierarchy)
                Walk(go.transform, false);
            go.destroyed = true;
            go.transform.parent = null;
            foreach (var t in go.transform.Tree.ToList())
            {
                foreach (var c in t.gameObject.components.Where(c => c.awoken))
                    Call(c, "OnDestroy", null);
                t.gameObject.components.ForEach(c => c.destroyed = true);
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        /// <summary>Unity's scene load: every object not kept by DontDestroyOnLoad goes.</summary>
        internal static void LoadLevel(string name)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.persistent).ToList())
                DestroyNow(go);
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0f;
        }

        /// <summary>Instantiate: copies the object's tree with its components and points the
        /// copies' references into the tree at the copies.</summary>
        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = Copy(source.transform, map);
            foreach (var c in map.Values.OfType<Component>())
                Remap(c, map);
            if (copy.activeInHierarchy)
                Walk(copy.transform, true);
            return (Object)map[original];
        }

        private static GameObject Copy(Transform t, Dictionary<object, object> map)
        {
            // Every copy keeps its source's exact name, the root included, unlike Unity's
            // Instantiate, which appends (Clone) to the root copy's name.
            var go = new GameObject(t.gameObject.name);
            go.active = t.gameObject.activeSelf;
            go.transform.localPosition = t.localPosition;
            go.transform.localScale = t.localScale;
            map[t.gameObject] = go;
            map[t] = go.transform;
            foreach (var c in t.gameObject.components)
            {
                var clone = (Component)c.CloneFields();
                clone.owner = go;
                clone.awoken = clone.started = false;
                clone.routines = new List<Routine>();
                go.components.Add(clone);
                map[c] = clone;
            }
            for (int i = 0; i < t.childCount; i++)
                Copy(t.GetChild(i), map).transform.parent = go.transform;
            return go;
        }

        private static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(c), mapped;
                    var array = value as Array;
                    if (value != null && !field.FieldType.IsValueType && map.TryGetValue(value, out mapped))
                        field.SetValue(c, mapped);
                    else if (array != null && !array.GetType().GetElementType().IsValueType)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) != null && map.TryGetValue(copy.GetValue(i), out mapped))
                                copy.SetValue(mapped, i);
                        field.SetValue(c, copy);
                    }
                }
        }
    }
}
