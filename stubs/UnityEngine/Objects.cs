// A plain stand-in for the Unity engine: no rendering, physics, assets or editor.
// The scene's objects and the scripts' base classes, with only the members the game calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// The first T on an active GameObject of the loaded scene, or null.
        /// </summary>
        public static T FindObjectOfType<T>()
        {
            return Host.scene.Where(go => go.activeSelf).Select(go => go.GetComponent<T>()).FirstOrDefault(found => found != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool isStarted;

        /// <summary>
        /// Runs the routine at once up to its first yield; the host steps it on from there.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new GameObject joins the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Deactivating stops the coroutines of this GameObject's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value)
            {
                Host.routines.RemoveAll(routine => routine.owner.gameObject == this);
            }
        }
    }
}
