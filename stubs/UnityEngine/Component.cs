// Stands in for the Unity engine: components and the plain ones that the scripts switch on and off.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class AudioSource : Behaviour
    {
    }

    public class Animator : Behaviour
    {
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class Collider : Behaviour
    {
    }

    public class MeshCollider : Collider
    {
    }
}
