// Stand-in for the Unity engine: objects, components, the scene hierarchy and coroutines, with only
// the members that the project's scripts and its example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.destroys.Add(new KeyValuePair<Object, double>(obj, Host.time + t));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends neither OnEnable nor OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.coroutines.Remove(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.coroutines.RemoveAll(c => c.routine == routine);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Host.time + time, rate = repeatRate });
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled)
                Send("OnEnable");
        }

        // Unity finds its messages by name, private or public.
        internal object Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            // An exception thrown by a message reaches the caller and stops the run, whereas Unity
            // logs it and goes on with the other scripts.
            return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        private object waitingFor;
        private double resumeAt;
        private int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Resumes in a later frame: after one frame for null, after scaled time for WaitForSeconds,
        // once the download is done for WWW.
        internal bool Ready
        {
            get
            {
                if (Host.frame <= yieldFrame)
                    return false;
                WWW www = waitingFor as WWW;
                return www != null ? www.Wait() : Host.time >= resumeAt - 1e-6;
            }
        }

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                Host.coroutines.Remove(this);
                return;
            }
            waitingFor = routine.Current;
            yieldFrame = Host.frame;
            WaitForSeconds wait = waitingFor as WaitForSeconds;
            resumeAt = Host.time + (wait != null ? wait.seconds : 0f);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.gameObjects.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal IEnumerable<Component> Components
        {
            get { return components.ToArray(); }
        }

        // Awake and OnEnable run at once on an active object, or when it is activated.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Transform replaced = transform;
            if (component is Transform)
            {
                // A RectTransform takes the place of the Transform, as in Unity.
                Transform parent = replaced.parent;
                Vector3 world = replaced.position;
                replaced.SetParent(null);
                components.Remove(replaced);
                transform = component as Transform;
                transform.SetParent(parent);
                transform.position = world;
                foreach (Transform child in replaced.children.ToArray())
                    child.SetParent(transform);
            }
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
                behaviour.Activate();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Deactivating stops the coroutines of this object and its children.
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
                Propagate(value);
        }

        private void Propagate(bool active)
        {
            foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>())
            {
                if (active)
                    behaviour.Activate();
                else
                    Host.coroutines.RemoveAll(c => c.owner == behaviour);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.Propagate(active);
            }
        }

        internal void Remove(Component component)
        {
            components.Remove(component);
        }
    }

    // Positions are kept relative to the parent, so children follow it; there is no rotation.
    public class Transform : Component
    {
        private Vector3 localPosition;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 up
        {
            // Always world up, since there is no rotation; in Unity it follows the object's
            // rotation.
            get { return Vector3.up; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Transform target)
        {
            // Only logged, with no turn, where Unity rotates the transform to face the target.
            Debug.Log(gameObject.name + " turns towards " + target.position);
        }
    }

    public class RectTransform : Transform
    {
    }
}
