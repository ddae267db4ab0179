// Stand-in for the Unity engine's object model and player loop (UnityEngine): Object, GameObject,
// Component, Behaviour, MonoBehaviour and Transform, Instantiate and Destroy, and the frame loop that
// calls Awake, Start, Update, coroutines and Invoke. The host steps it a frame at a time through Engine.
// No rendering and no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Clone has already woken the copy before its position and rotation are set here, so
            // its Awake sees the original's placement; Unity places an instantiated object before
            // its Awake runs.
            GameObject copy = Engine.Clone(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only MonoBehaviours are searched, so a built-in component type such as Transform
            // gives null here, while Unity's FindObjectOfType also finds those.
            foreach (MonoBehaviour behaviour in Engine.behaviours)
            {
                if (behaviour is T found && behaviour.gameObject.activeInHierarchy)
                    return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent on activation; OnEnable and OnDisable are never called here,
            // unlike Unity, which sends them whenever an object turns active or inactive.
            active = value;
            Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.AwakeTree(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject gameObject, List<T> found)
        {
            if (!gameObject.activeInHierarchy)
                return;
            foreach (Component component in gameObject.components)
            {
                if (component is T match)
                    found.Add(match);
            }
            foreach (Transform child in gameObject.transform.children)
                Collect(child.gameObject, found);
        }

        public void SendMessage(string methodName, object value)
        {
            // A method that no component declares is skipped silently; Unity's SendMessage
            // requires a receiver by default and logs an error when none has the method.
            foreach (Component component in components.ToArray())
                Engine.Send(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            // Parent scale plays no part in world position here; Unity multiplies the local
            // position by the parents' scale before rotating and offsetting it.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }

    /// <summary>
    /// The player loop. The host builds the scene, then calls Step once a frame.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double time;
        }

        class Later
        {
            public Action action;
            public int frame;
        }

        class Doomed
        {
            public Object target;
            public double time;
        }

        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static List<Doomed> doomed = new List<Doomed>();
        static List<Later> nextFrame = new List<Later>();
        static bool stepping;

        /// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
        public static bool quit;

        /// <summary>Ends the scene: every object of it counts as destroyed, nothing of it runs again.</summary>
        public static void Reset()
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.destroyed = true;
                behaviour.gameObject.destroyed = true;
            }
            behaviours.Clear();
            routines.Clear();
            doomed.Clear();
            nextFrame.Clear();
            Input.pressedKeys.Clear();
            Input.pressedPointer = false;
            Time.time = 0;
            Time.frameCount = 0;
            quit = false;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            UnityEngine.Purchasing.StandInStore.pays = false;
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressedKeys.Add(key);
        }

        public static void PressPointer()
        {
            Input.pressedPointer = true;
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.downKeys = new List<KeyCode>(Input.pressedKeys);
            Input.downPointer = Input.pressedPointer;
            Input.pressedKeys.Clear();
            Input.pressedPointer = false;

            stepping = true;
            foreach (Later later in nextFrame.ToArray())
            {
                if (later.frame <= Time.frameCount)
                {
                    nextFrame.Remove(later);
                    later.action();
                }
            }

            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (Live(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (Live(behaviour) && behaviour.started)
                    Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (Time.frameCount >= routine.frame && Time.time >= routine.time && !Advance(routine))
                    routines.Remove(routine);
            }
            foreach (Doomed entry in doomed.ToArray())
            {
                if (Time.time >= entry.time)
                {
                    doomed.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
            Input.downKeys.Clear();
            Input.downPointer = false;
            stepping = false;
        }

        /// <summary>
        /// Runs the action on the frame after this one; what the host does between frames belongs to the
        /// frame that comes.
        /// </summary>
        internal static void NextFrame(Action action)
        {
            Later later = new Later();
            later.action = action;
            later.frame = Time.frameCount + (stepping ? 1 : 2);
            nextFrame.Add(later);
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls a message method by name on the most derived class declaring it, any visibility.
        /// An exception is printed, as Unity's console would, and the frame goes on.
        /// </summary>
        internal static void Send(Component target, string methodName, params object[] args)
        {
            for (Type type = target.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != methodName || method.GetParameters().Length != args.Length)
                        continue;
                    try
                    {
                        method.Invoke(target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Report(e.InnerException, type.Name + "." + methodName);
                    }
                    return;
                }
            }
        }

        static void Report(Exception e, string where)
        {
            Console.WriteLine("error in " + where + ": " + e.GetType().Name + ": " + e.Message);
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
                return;
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
                AwakeTree(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine();
            routine.owner = owner;
            routine.body = body;
            if (Advance(routine))
                routines.Add(routine);
            return new Coroutine();
        }

        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Report(e, routine.owner.GetType().Name + " coroutine");
                return false;
            }
            // A yielded coroutine or IEnumerator is not waited on: anything but WaitForSeconds
            // resumes on the next frame, whereas Unity waits for a yielded coroutine to finish.
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = Time.frameCount + 1;
            routine.time = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }

        internal static void Destroy(Object target, float delay)
        {
            Doomed entry = new Doomed();
            entry.target = target;
            entry.time = Time.time + delay;
            doomed.Add(entry);
        }

        static void DestroyNow(Object target)
        {
            if (!target)
                return;
            // No OnDestroy message is sent to a destroyed behaviour here, unlike Unity, which
            // calls it as the object goes.
            target.destroyed = true;
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component component in gameObject.components.ToArray())
                    DestroyNow(component);
                gameObject.transform.SetParent(null, false);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour behaviour)
                    behaviours.Remove(behaviour);
            }
        }

        /// <summary>
        /// Copies a hierarchy as Unity's Instantiate does: public fields copied, references inside the copy
        /// pointed at the copies, lists and [Serializable] values copied; then Awake on the live copy.
        /// </summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map, typeof(Component));
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            AwakeTree(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, Type stop)
        {
            for (Type type = source.GetType(); type != stop; type = type.BaseType)
            {
                // Only public fields are copied; Unity also copies private fields marked with
                // SerializeField, which here keep the values the copy's constructor gave them.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is Object)
                return map.TryGetValue(value, out object mapped) ? mapped : value;
            // Arrays skip this branch and reach the last return, so original and copy share one
            // array, while Unity gives the copy its own serialized array.
            if (value is IList list && !(value is Array))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            // Delegates and objects of classes without [Serializable] are returned as they are, so
            // the copy shares them with the original; Unity leaves such fields out of the copy,
            // which keeps the values its constructor set.
            if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && !(value is string) && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map, typeof(object));
                return copy;
            }
            return value;
        }
    }
}
