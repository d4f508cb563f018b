// Stand-in for Unity's object model: objects, GameObjects, components, behaviours and the 2D transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool dead => destroyed;

        static bool Alive(Object o) => !(o is null) && !o.dead;

        public static implicit operator bool(Object o) => Alive(o);

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(GameObject obj)
        {
            // Every object in the subtree counts as destroyed, and equal to null, at once; Unity
            // waits until the end of the frame.
            foreach (var g in Engine.All(new[] { obj }))
                g.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? ((Component)target).gameObject;
            g.keep = true;
        }

        public static Object FindObjectOfType(Type type) =>
            Engine.All(Engine.roots).Where(g => g.activeInHierarchy && !g.destroyed)
                .SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        internal bool active = true, keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool dead => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        public static void print(object message) => Debug.Log(message);

        // Calls a message such as Update on this script, public or private, when the script has it.
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
    }

    // Position and z rotation only, as a 2D game needs; world positions follow the parent's.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform parentTransform;
        Vector3 local;
        float angle;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform is null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is null) Engine.roots.Add(gameObject); else value.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        float worldAngle => angle + (parent == null ? 0 : parent.worldAngle);

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 position
        {
            get => parent == null ? local : parent.position + Turn(local, parent.worldAngle);
            set => local = parent == null ? value : Turn(value - parent.position, -parent.worldAngle);
        }

        public void Rotate(Vector3 eulers) => angle += eulers.z;

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }
}
