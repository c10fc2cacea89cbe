// Stand-in for UnityEngine (the Unity engine, a host program): GameObject, Component, Behaviour, Camera, colliders.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform _transform;
        internal readonly List<Component> comps = new List<Component>();
        internal bool _active = true, isPrefab;
        internal SceneData sceneData;
        internal string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool rect)
        {
            _name = name;
            _transform = rect ? new RectTransform() : new Transform();
            Engine.Attach(this, _transform);
            sceneData = Engine.SceneForNewObjects();
            Engine.objects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public Scene scene => new Scene(Root.sceneData);
        internal GameObject Root { get { var t = _transform; while (t._parent is not null) t = t._parent; return t.go; } }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag being set
        /// is not defined in the project.
        /// </summary>
        public string tag { get => _tag; set => _tag = value; }
        public bool CompareTag(string tag) => _tag == tag;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (_transform._parent is null || _transform._parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = Engine.Running(this);
            _active = value;
            Engine.Transition(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is honoured here, unlike Unity,
            // which also adds the second and third types the attribute can name.
            foreach (RequireComponent attr in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!attr.m_Type0.IsAbstract && GetComponent(attr.m_Type0) == null) AddComponent(attr.m_Type0);
            if (type == typeof(RectTransform) && _transform is not RectTransform) return Engine.MakeRect(this);
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Engine.New(type);
            Engine.Attach(this, c);
            if (Engine.CanWake(this)) Engine.WakeComponent(c);
            return c;
        }

        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.comps) if (c is T t && !c.destroyed) l.Add(t);
                foreach (var ch in g._transform.children) Walk(ch.go);
            }
            Walk(this);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, on, started;
        internal Engine.Msgs msgs;

        public GameObject gameObject => go;
        public Transform transform => go._transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value) { if (Engine.CanWake(go)) Engine.WakeComponent(this); }
                else if (on) { on = false; Engine.Send(this, msgs.OnDisable); }
            }
        }
        internal bool isActiveAndEnabled => on;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// When no enabled camera is tagged MainCamera, this stub falls back to the first enabled
        /// camera it finds, unlike Unity, which gives null in that case.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Engine.FindAll(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    first ??= c;
                }
                return first;
            }
        }
    }

    // Triggers: each frame the engine compares the world boxes of active enabled colliders (see Engine.Triggers).
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;
        /// <summary>
        /// The box stays axis-aligned because rotation is ignored, so a rotated collider keeps its
        /// unrotated extents, unlike Unity's physics, which turns a box collider with its
        /// transform.
        /// </summary>
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            var t = transform; var s = t.lossyScale;
            var c = t.position + Vector3.Scale(LocalCenter, s);
            var sz = Vector3.Scale(LocalSize, s);
            var h = new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)) * 0.5f;
            min = c - h; max = c + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }
}
