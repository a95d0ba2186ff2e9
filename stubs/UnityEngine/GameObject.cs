// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, Transform and
// RectTransform. Every object carries a RectTransform; positions ignore rotation. The messages
// (Awake, OnEnable, Start, Update, ...) are sent by Engine.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using Engine;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        internal bool prefab;
        internal bool kept;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
            Host.Created(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parentTransform;
                return self && (parent is null ? !prefab : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value) => Host.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Host.Added(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                    return found;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                    return component;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public Component GetComponent(Type type) => owner.GetComponent(type);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeInHierarchy)
                    continue;
                found = child.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                if (this is MonoBehaviour behaviour)
                    Host.EnabledChanged(behaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                Host.StopCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.root == routine)
                    Host.StopCoroutine(this, coroutine);
            }
        }

        public void StopAllCoroutines() => Host.StopAll(this);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        // Blank objects the host made for unset fields: they go with this object but are not its
        // children for the scripts.
        internal readonly List<Transform> extras = new List<Transform>();
        internal Vector3 local;
        internal Vector3 scale = Vector3.one;
        internal Vector3 euler;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 eulerAngles { get => euler; set => euler = value; }

        public Vector3 lossyScale => parentTransform is null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local);
            set
            {
                if (parentTransform is null)
                {
                    local = value;
                    return;
                }
                Vector3 offset = value - parentTransform.position;
                Vector3 lossy = parentTransform.lossyScale;
                local = new Vector3(Divide(offset.x, lossy.x), Divide(offset.y, lossy.y), Divide(offset.z, lossy.z));
            }
        }

        static float Divide(float value, float by) => by == 0f ? value : value / by;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays) => Host.Reparent(this, parent, worldPositionStays);

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentTransform is null ? 0 : parentTransform.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentTransform is null)
                return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(local.x, local.y);
            set => local = new Vector3(value.x, value.y, local.z);
        }

        public Vector2 sizeDelta { get => size; set => size = value; }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 center = position;
            Vector3 lossy = lossyScale;
            float halfWidth = size.x * lossy.x / 2f;
            float halfHeight = size.y * lossy.y / 2f;
            fourCornersArray[0] = center + new Vector3(-halfWidth, -halfHeight);
            fourCornersArray[1] = center + new Vector3(-halfWidth, halfHeight);
            fourCornersArray[2] = center + new Vector3(halfWidth, halfHeight);
            fourCornersArray[3] = center + new Vector3(halfWidth, -halfHeight);
        }
    }
}
