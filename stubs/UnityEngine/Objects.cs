// Stand-in for the Unity engine: objects, game objects, components, behaviours and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model. Each new game object registers itself with EngineHost and
    /// starts with a transform in its component list. Destroyed objects compare equal to null.
    /// Instantiate deep-copies a hierarchy: it first builds the copied tree and maps every original
    /// object to its copy, then copies transforms and component fields, swapping references into
    /// the tree for their copies.
    /// </summary>
    public class Object
    {
        private static int nextInstanceId = 1;

        internal bool isDestroyed;
        private int instanceId = nextInstanceId++;
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        #region Null_Semantics

        private static bool IsNull(Object obj)
        {
            return obj is null || obj.isDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #endregion

        #region Static_API

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                foreach (Component component in go.components)
                {
                    if (!component.isDestroyed && type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return (T)(Object)Cloner.Clone(go, parent, out _);
            }
            Component component = (Component)(Object)original;
            Cloner.Clone(component.gameObject, parent, out Dictionary<object, object> map);
            return (T)map[component];
        }

        #endregion
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            // Every game object gets a RectTransform here, unlike Unity, where a new GameObject
            // gets a plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }

        public string tag { get; set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !active)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            EngineHost.HierarchyChanged(this, wasActive);
        }

        internal void SetActiveQuietly(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                EngineHost.RequestAwake(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.behaviours.Add(behaviour);
            }
            if (component is Collider2D collider)
            {
                EngineHost.colliders.Add(collider);
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.isDestroyed && c is T).Cast<T>().ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (!component.isDestroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject
        {
            get { return gameObject_; }
            internal set { gameObject_ = value; }
        }

        public Transform transform
        {
            get { return gameObject_?.transform; }
        }

        public string tag
        {
            get { return gameObject_?.tag; }
            set { gameObject_.tag = value; }
        }

        /// <summary>
        /// Only the getter is overridden, so setting name on a component stores it on the component
        /// itself, unlike Unity, where it renames the game object.
        /// </summary>
        public override string name
        {
            get { return gameObject_ != null ? gameObject_.name : base.name; }
        }

        public T GetComponent<T>()
        {
            return gameObject_ != null ? gameObject_.GetComponent<T>() : default;
        }
    }

    public class Behaviour : Component
    {
        private bool enabledState = true;

        public bool enabled
        {
            get { return enabledState; }
            // Only stores the flag, unlike Unity, where changing it calls OnEnable or OnDisable.
            set { enabledState = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (isDestroyed || (gameObject != null && !gameObject.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineHost.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in EngineHost.coroutines)
            {
                if (coroutine.owner == this && ReferenceEquals(coroutine.routine, routine))
                {
                    coroutine.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineHost.coroutines)
            {
                if (coroutine.owner == this)
                {
                    coroutine.done = true;
                }
            }
        }
    }

    /// <summary>
    /// Deep copy of a game object hierarchy for Object.Instantiate.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Clone(GameObject original, Transform parent, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateTree(original, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Transform source)
                {
                    CopyTransform(source, (Transform)pair.Value);
                }
                else if (pair.Key is Component component)
                {
                    CopyFields(component, (Component)pair.Value, map);
                }
            }
            root.name = original.name + "(Clone)";
            if (parent != null)
            {
                root.transform.AttachTo(parent);
            }
            else
            {
                root.transform.localPosition = original.transform.position;
                root.transform.localRotation = original.transform.rotation;
            }
            if (root.activeInHierarchy)
            {
                EngineHost.AwakeTree(root);
            }
            return root;
        }

        private static GameObject CreateTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActiveQuietly(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (component is Transform || component.isDestroyed)
                {
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CreateTree(child.gameObject, map);
                childCopy.transform.AttachTo(copy.transform);
            }
            return copy;
        }

        private static void CopyTransform(Transform source, Transform target)
        {
            target.localPosition = source.localPosition;
            target.localRotation = source.localRotation;
            target.localScale = source.localScale;
            if (source is RectTransform rect && target is RectTransform targetRect)
            {
                targetRect.sizeDelta = rect.sizeDelta;
            }
        }

        /// <summary>
        /// Copies every instance field except those declared on MonoBehaviour and Component,
        /// private and non-serialized ones included, unlike Unity, which copies only serialized
        /// fields when instantiating.
        /// </summary>
        private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in FieldsOf(source.GetType()))
            {
                field.SetValue(target, Remap(field.GetValue(source), map));
            }
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Component))
                {
                    continue;
                }
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            FieldInfo[] result = fields.ToArray();
            fieldCache[type] = result;
            return result;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object && map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Any other reference, such as an instance of a serializable class, is shared with the
            // original, unlike Unity, which gives the clone its own copy of serializable class
            // fields.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is ignored, unlike Unity, which keeps it in the attribute's header
        /// field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}
