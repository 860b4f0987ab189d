// Stand-in for the Unity engine: objects, components and behaviours, with only the members that
// src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Exists => !destroyed;

        // As in the engine, a destroyed object tests false.
        public static implicit operator bool(Object exists) => exists is not null && exists.Exists;

        // Removes the object at once; a GameObject's children go with it.
        public static void Destroy(Object obj) => obj.destroyed = true;
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool Exists => !destroyed && (transform.parent == null || transform.parent.gameObject.Exists);

        public void SetActive(bool value) => active = value;

        // A Transform added later (a RectTransform) takes the place of the one the object had.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                if (transform != null)
                {
                    t.parent = transform.parent;
                    components.Remove(transform);
                }
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class RectTransform : Transform { }

    public class Collider : Component { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    // What a coroutine yields to be resumed after that many seconds of frame time.
    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
