// Stand-in for the Unity engine: objects, game objects and their components, kept in the Engine's lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as the MyInstance singletons expect
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        private static bool IsNull(Object obj) => obj is null || obj.destroyed;

        // The first one on an active object, in the order the components were added
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Transform parent) => original.Copy(parent);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// A component passed here fails the cast and throws, while Unity keeps that component's
        /// GameObject across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // A RectTransform among the types takes the place of the plain Transform
        public GameObject(string name, params Type[] components) : this(name)
        {
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        private GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            return Attach((Component)Activator.CreateInstance(type));
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        // The copy gets copies of every component, with the same field values, under the parent
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name + "(Clone)") { activeSelf = activeSelf };
            // Copies only this object's own components: unlike Unity, children are not cloned, and
            // fields that point at other components still point at the original's.
            foreach (Component component in components)
                copy.Attach(component.Copy());
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = parent;
            return copy;
        }

        internal bool IsUnder(GameObject root)
        {
            for (Transform t = transform; t is not null; t = t.parent)
                if (ReferenceEquals(t.gameObject, root))
                    return true;
            return false;
        }

        internal GameObject Root => transform.parent is null ? this : transform.parent.gameObject.Root;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            if (copy is Behaviour behaviour)
                behaviour.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once; the Engine resumes it once a frame
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.coroutines.Add((this, routine, Engine.frameCount));
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
