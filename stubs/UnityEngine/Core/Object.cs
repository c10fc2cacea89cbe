// Stand-in for UnityEngine (the Unity engine, a host program): Object with Unity's null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        internal string _name = "";

        public string name
        {
            get => this is Component c && c.go is not null ? c.go._name : _name;
            set { if (this is Component c && c.go is not null) c.go._name = value; else _name = value; }
        }

        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = x is null || x.destroyed, yn = y is null || y.destroyed;
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => exists is not null && !exists.destroyed;

        // Instantiate's clone hook for objects that are not GameObjects or components (Mesh, ScriptableObject...):
        // a fresh instance with the serialized fields copied. Stand-ins with other state may override it.
        protected internal virtual Object CloneObject()
        {
            var o = (Object)Engine.New(GetType());
            Engine.CopyFields(this, o, null, 0);
            return o;
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Engine.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add((obj, Time.timeD + t)); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

        public static Object FindObjectOfType(Type type) { var l = Engine.FindAll(type, true); return l.Count > 0 ? l[0] : null; }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Engine.New(type);
            Engine.Send(so, "Awake"); Engine.Send(so, "OnEnable");
            return so;
        }
        protected internal override Object CloneObject()
        {
            var o = base.CloneObject();
            Engine.Send(o, "Awake"); Engine.Send(o, "OnEnable");
            return o;
        }
    }
}
