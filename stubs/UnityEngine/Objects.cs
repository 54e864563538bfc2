// Stands in for Unity (UnityEngine): objects, components, transforms and the behaviour lifecycle.
// Plain stand-in code written from the scripts' calls; no engine is rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { EngineLoop.ScheduleDestroy(obj, 0); }
        public static void Destroy(Object obj, float t) { EngineLoop.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
        public static GameObject Instantiate(GameObject original) { return EngineLoop.Clone(original, original.tf.position, original.tf.rotation); }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, position, rotation); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool isAsset;
        internal bool activeSelfValue = true;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Only RectTransform among the given types is acted on, choosing the kind of
            // transform. Unity adds each given type as a component, but this stub ignores the
            // others.
            tf = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(tf);
            EngineLoop.Register(this);
        }

        void Check()
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
        }
        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public Transform transform { get { Check(); return tf; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get { Check(); return tagValue; } set { Check(); tagValue = value; } }
        public bool activeSelf { get { Check(); return activeSelfValue; } }
        /// <summary>
        /// Unlike the members above, this has no destroyed check, so a destroyed object still
        /// answers here; Unity throws on it.
        /// </summary>
        public bool activeInHierarchy { get { return activeSelfValue && (tf.parentT == null || tf.parentT.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            Check();
            if (activeSelfValue == value) return;
            var before = EngineLoop.ActiveStates(this);
            activeSelfValue = value;
            EngineLoop.ApplyActiveChanges(before);
        }

        public T GetComponent<T>()
        {
            Check();
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            Check();
            T c = new T();
            Attach(c);
            if (c is MonoBehaviour b) EngineLoop.Wake(b);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.objects.FindAll(go => go.tagValue == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour b) { if (value) EngineLoop.Wake(b); else EngineLoop.Sleep(b); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started;
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        /// <summary>As in the engine, only a coroutine that this behaviour started is stopped.</summary>
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Quaternion localRotationValue = Quaternion.identity;

        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value.Normalized(); } }
        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotationValue : (parentT.rotation * localRotationValue).Normalized(); }
            set { localRotation = parentT == null ? value : parentT.rotation.Inverse() * value.Normalized(); }
        }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = localRotationValue * Vector3.Scale(localScale, p) + localPosition;
            return parentT == null ? r : parentT.TransformPoint(r);
        }
        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = localRotationValue.Inverse() * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return Divide(q, localScale);
        }
        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var before = EngineLoop.ActiveStates(go);
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            EngineLoop.ApplyActiveChanges(before);
        }

        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }

        /// <summary>Finds a child by name, or by a path of names such as "a/b"; inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { localRotation = localRotationValue * Quaternion.Euler(eulers); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// Unlike Unity's class, this one does not implement IEnumerator; only keepWaiting is given.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
