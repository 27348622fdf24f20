// Stand-in for the Unity engine: the scene objects (Object, GameObject, Component, MonoBehaviour,
// Transform, RectTransform) with the members this project, its example and its tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies a GameObject with its components and children into the scene.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, and the copy keeps the source's name, unlike
            // Unity, which copies any Object and names the copy with (Clone) appended.
            GameObject source = (GameObject)(Object)original;
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                copy.Attach(component.CopyFor(copy));
            }
            foreach (Transform child in source.transform.children)
            {
                Instantiate(child.gameObject).transform.SetParent(copy.transform);
            }
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;

        public GameObject(string name) : this(name, false)
        {
        }

        GameObject(string name, bool isAsset)
        {
            this.name = name;
            this.isAsset = isAsset;
            // Every object here gets a RectTransform, unlike Unity, which gives a plain Transform
            // outside UI.
            Attach(new RectTransform());
            if (!isAsset)
            {
                SceneManager.roots.Add(this);
            }
        }

        /// <summary>
        /// A prefab: kept outside the scene, as the editor keeps it, and copied in by Instantiate.
        /// </summary>
        public static GameObject CreateAsset(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform)
            {
                transform = (Transform)component;
            }
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Looks on this object first, then depth-first through its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when the object is inactive, unlike
            // Unity, which returns components only from active objects.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        /// <summary>
        /// The first active object in the scene with this name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return SceneManager.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal virtual Component CopyFor(GameObject owner)
        {
            // A field-by-field copy, so references into the source hierarchy still point at the
            // source, unlike Unity, which points them at the copy.
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            SceneManager.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.isAsset)
            {
                SceneManager.roots.Add(gameObject);
            }
        }

        /// <summary>
        /// A direct child with this name, active or not, or null.
        /// </summary>
        public Transform Find(string name)
        {
            // Matches a direct child's name only, unlike Unity, which also follows paths split by
            // slashes.
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public int GetSiblingIndex()
        {
            return parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        internal override Component CopyFor(GameObject owner)
        {
            Transform copy = (Transform)base.CopyFor(owner);
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector2 pivot { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 anchoredPosition { get; set; }
        /// <summary>
        /// The size that the layout gives this object; the scene sets it.
        /// </summary>
        public Rect rect { get; set; }
    }
}
