// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): names, hierarchy, components, activation, Destroy and
// Instantiate. Plain code for running the game scripts on the console; not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = ReferenceEquals(a, null) || a.destroyed;
            bool bGone = ReferenceEquals(b, null) || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The object is destroyed at once and gets no OnDisable or OnDestroy. Unity delays
        /// destruction until after the current frame's updates and sends those messages.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).destroyTree();
            }
            else
            {
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject root;
            T copy = copyOf(original, out root);
            Engine.activate(root);
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject root;
            T copy = copyOf(original, out root);
            root.transform.position = position;
            root.transform.rotation = rotation;
            Engine.activate(root);
            return copy;
        }

        // Copies the GameObject with its children and components; the public fields of each copied
        // component are copied, with references to parts of the original pointed at their copies.
        private static T copyOf<T>(T original, out GameObject root) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            root = source.cloneTree(null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    // Only public fields are copied. Unity also copies private fields marked
                    // SerializeField.
                    foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        f.SetValue(pair.Value, remap(f.GetValue(pair.Key), map));
                    }
                }
            }
            root.transform.position = source.transform.position;
            return (T)map[original];
        }

        private static object remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                return map.ContainsKey(obj) ? map[obj] : obj;
            }
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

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
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            if (value)
            {
                active = true;
                Engine.activate(this);
            }
            else
            {
                Engine.deactivate(this);
                active = false;
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = attach(new T());
            if (activeInHierarchy)
            {
                Engine.enable(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            // Inactive children are searched too. Unity's overload without includeInactive skips
            // components on inactive GameObjects.
            foreach (GameObject g in subtree())
            {
                foreach (Component c in g.components)
                {
                    if (c is T)
                    {
                        found.Add((T)(object)c);
                    }
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            // A method name that no component has does nothing here. Unity's SendMessage logs an
            // error by default when nothing receives it.
            Engine.message(this, methodName);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
        }

        internal List<GameObject> subtree()
        {
            List<GameObject> all = new List<GameObject> { this };
            for (int i = 0; i < transform.childCount; i++)
            {
                all.AddRange(transform.GetChild(i).gameObject.subtree());
            }
            return all;
        }

        private T attach<T>(T c) where T : Component
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        internal GameObject cloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.SetParent(parent);
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.attach((Component)Activator.CreateInstance(c.GetType()));
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.cloneTree(copy.transform, map);
            }
            return copy;
        }

        internal void destroyTree()
        {
            transform.SetParent(null);
            foreach (GameObject g in subtree())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, live, started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it sends neither OnEnable nor OnDisable. In Unity,
        /// setting the enabled property sends them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the named method, private ones included, after that much game time.
        public void Invoke(string methodName, float time)
        {
            Engine.invoke(this, methodName, time);
        }
    }

    // Positions follow the parent by translation only.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// localPosition is kept, so the world position shifts with the new parent. Unity's
        /// SetParent(parent) keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }
    }
}
