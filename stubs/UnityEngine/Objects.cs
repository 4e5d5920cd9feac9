// Stand-in for Unity: objects, components and the parts of them the scripts use
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Clones the object with copies of all its components into the scene
        public static GameObject Instantiate(GameObject original) => original.clone();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = original.clone();
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Takes effect at once, so scripts later in the same frame skip the object and tag
        /// searches miss it, unlike Unity, which destroys after the current Update loop; a
        /// component passed here removes nothing, while Unity removes that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.objects.Remove(obj as GameObject);
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        // A prefab stays out of the scene: only its clones run and are found
        public GameObject(string name, string tag = "Untagged", bool prefab = false)
        {
            this.name = name;
            this.tag = tag;
            transform = AddComponent<Transform>();
            if (!prefab) Engine.objects.Add(this);
        }

        internal GameObject clone()
        {
            var copy = new GameObject(name + "(Clone)", tag) { activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component c in components) copy.components.Add(c.copyTo(copy));
            copy.transform = copy.GetComponent<Transform>();
            return copy;
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component copyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public void Translate(Vector3 translation) => position += translation;

        // Turns the forward axis (z) toward the point, keeping y up
        public void LookAt(Vector3 worldPosition)
        {
            float dx = worldPosition.x - position.x, dy = worldPosition.y - position.y, dz = worldPosition.z - position.z;
            float yaw = System.MathF.Atan2(dx, dz) / 2, pitch = -System.MathF.Atan2(dy, System.MathF.Sqrt(dx * dx + dz * dz)) / 2;
            float cy = System.MathF.Cos(yaw), sy = System.MathF.Sin(yaw), cp = System.MathF.Cos(pitch), sp = System.MathF.Sin(pitch);
            rotation = new Quaternion(cy * sp, sy * cp, -sy * sp, cy * cp);
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1000, pixelHeight = 1000;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Orthographic: pixels to world units around the camera's position
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - pixelWidth / 2f) * unit, c.y + (position.y - pixelHeight / 2f) * unit, c.z + position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // A box of size world units around the object's position
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    // No sound device here: keeps the clips it played, in order
    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Canvas : Component { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TooltipAttribute : System.Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
