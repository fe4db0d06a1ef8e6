// Stand-in for the Unity engine (not Unity's code): objects, the hierarchy and components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField]
        private string m_Name;
        internal bool m_Destroyed;

        /// <summary>
        /// A component's name is its GameObject's.
        /// </summary>
        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.m_Name : m_Name; }
            set
            {
                if (this is Component)
                {
                    ((Component)this).gameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.m_Destroyed;
        }

        /// <summary>
        /// Copies the object's GameObject with its children and components; references inside the
        /// copy point into the copy, other references are kept.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy)
            {
                EngineLoop.Activate(copy, true);
            }
            return (T)copies[original];
        }

        public static void Destroy(Object obj)
        {
            // This stub takes only GameObjects, fails with an invalid cast on a component, and
            // destroys at once; Unity also destroys components and assets, and it delays the
            // destruction until after the current frame's Update loop.
            GameObject gameObject = (GameObject)obj;
            EngineLoop.DestroyTree(gameObject);
            gameObject.transform.SetParent(null, false);
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.m_ActiveSelf = source.activeSelf;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.m_Components.Skip(1))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CopyHierarchy(source.transform.GetChild(i).gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(copy, Remap(field.GetValue(source), copies));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            Object obj = value as Object;
            if (obj != null && copies.ContainsKey(obj))
            {
                return copies[obj];
            }
            Array array = value as Array;
            if (array == null)
            {
                // Other values, lists and plain serializable classes among them, end up shared
                // between original and copy in this stub; Unity serializes them, so a clone gets
                // its own copies.
                return value;
            }
            Array clone = (Array)array.Clone();
            for (int i = 0; i < clone.Length; i++)
            {
                clone.SetValue(Remap(clone.GetValue(i), copies), i);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;

        /// <summary>
        /// Of the component types, only RectTransform is taken: it replaces the Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineLoop.s_GameObjects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy != before)
            {
                EngineLoop.Activate(this, !before);
            }
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                EngineLoop.Enable(behaviour);
            }
            return component;
        }

        internal Component Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Setting enabled here only stores the flag; Unity also runs OnEnable or OnDisable
            // when it changes on an active object.
            set { m_Enabled = value; }
        }
    }

    /// <summary>
    /// Awake, OnEnable, Start, Update, OnDisable and OnDestroy are found by name, as Unity does,
    /// and called by EngineLoop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        internal void Call(string methodName)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null)
                {
                    continue;
                }
                try
                {
                    method.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }

    /// <summary>
    /// No rotation or scale reaches the position: it is the parent's position plus localPosition.
    /// </summary>
    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;
        [SerializeField]
        private Vector3 m_LocalEulerAngles;
        private Transform m_Parent;
        private readonly List<Transform> m_Children = new List<Transform>();

        /// <summary>
        /// Read-only in this stub; Unity's parent can also be assigned, which acts like SetParent
        /// with the world position kept.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = value; }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (gameObject.activeInHierarchy != before)
            {
                EngineLoop.Activate(gameObject, !before);
            }
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_SizeDelta;

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
