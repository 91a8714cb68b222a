// Stand-in for part of the Unity engine, written for this project: a part of a GameObject.
namespace UnityEngine
{
    /// <summary>A part attached to a GameObject, with the Unity 4 shortcuts to sibling parts.</summary>
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
    }

    /// <summary>How SendMessage treats a missing receiver (the stand-in ignores it either way).</summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
