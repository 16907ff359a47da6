// Stands in for the Unity engine: the base of every engine object, with the engine's test that an
// object exists and is not destroyed.
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// The object is gone: never found or shown again.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
        }

        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }
    }

    public class Sprite : Object
    {
    }
}
