// A plain stand-in for the Unity engine: objects, components and the scene's hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // A destroyed object is false, as the engine's fake null is.
        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
            {
                Engine.Destroy(obj, t);
            }
        }

        // Copies a prefab into the scene with its children and components; the copies' scripts
        // start next frame.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.transform.position = original.transform.position;
            copy.transform.SetParent(parent);
            foreach (Component c in original.components)
            {
                if (!(c is Transform))
                {
                    Component clone = (Component)c.MemberwiseClone();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        // Returns an array of the very type asked for, so callers may cast it.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Component> found = Engine.All<Component>().FindAll(c => type.IsInstanceOfType(c));
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.ToArray().CopyTo(result, 0);
            return result;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        // A new object joins the live scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only this object's flag changes: its children stay in the frame loop and in searches
            // here, where Unity deactivates them along with it.
            activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            // Inactive children are searched too in this stub; Unity's GetComponentInChildren
            // skips inactive objects unless includeInactive is passed.
            for (int i = 0; found == null && i < transform.children.Count; ++i)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Engine.scene.Find(go => go.activeSelf && go.CompareTag(tag));
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        // As in the engine, a destroyed component can't reach its object.
        public GameObject gameObject
        {
            get { return destroyed ? throw new InvalidOperationException(GetType().Name + " has been destroyed") : owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs the routine up to its first yield; the frame loop resumes it.
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Holds world positions; moving a transform moves its children with it.
    public class Transform : Component
    {
        Vector3 worldPosition;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field: setting it turns neither the object nor its children, unlike Unity's,
        /// which rotates the transform.
        /// </summary>
        public Vector3 eulerAngles;
        Transform parentTransform;

        public Transform parent
        {
            // Write-only in this stub; Unity's parent can also be read.
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                Vector3 moved = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                {
                    child.position += moved;
                }
            }
        }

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

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}
