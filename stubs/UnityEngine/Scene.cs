// A plain stand-in for the Unity engine: scene objects, components and materials with only the members that this project calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// Anything the scene holds.
    /// </summary>
    public class Object
    {
        private bool destroyed;

        /// <summary>Takes the object out of the scene at once: the stand-in keeps no clock, so t is not waited for.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                GameObject.live.Remove(gameObject);
            }
        }

        /// <summary>True while the object is not null and not destroyed.</summary>
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    /// <summary>
    /// The shapes that CreatePrimitive makes.
    /// </summary>
    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }

    /// <summary>
    /// An object in the scene, holding components.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; }

        private GameObject()
        {
            transform = Add(new Transform());
        }

        /// <summary>Puts a new object in the scene with a Transform, a Renderer with a Material of its own, and an enabled Collider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject gameObject = new GameObject();
            gameObject.Add(new Renderer()).material = new Material();
            gameObject.Add(new Collider());
            live.Add(gameObject);
            return gameObject;
        }

        /// <summary>The live objects with the tag.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => live.Where(g => g.tag == tag).ToArray();

        /// <summary>The first component of type T, or null.</summary>
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        private T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        /// <summary>A component of the same object.</summary>
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Bounds Box => new Bounds(transform.position, transform.localScale);
    }

    /// <summary>
    /// Where an object stands.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
    }

    /// <summary>
    /// How an object is drawn.
    /// </summary>
    public class Renderer : Component
    {
        private Bounds? setBounds;

        public Material material;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;

        /// <summary>Unless set, a box at the transform's position whose size is its localScale.</summary>
        public Bounds bounds
        {
            get => setBounds ?? Box;
            set => setBounds = value;
        }
    }

    /// <summary>
    /// What an object collides with.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>A box at the transform's position whose size is its localScale.</summary>
        public Bounds bounds => Box;
    }

    /// <summary>
    /// A colour, shader ints, keywords and a render queue.
    /// </summary>
    public class Material
    {
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Color color = Color.white;
        public int renderQueue = -1;

        public void SetInt(string name, int value) => ints[name] = value;

        /// <summary>For callers: the int set under name, 0 when none.</summary>
        public int GetInt(string name) => ints.TryGetValue(name, out int value) ? value : 0;

        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        public void DisableKeyword(string keyword) => keywords.Remove(keyword);

        /// <summary>For callers: true while the keyword is enabled.</summary>
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    /// <summary>
    /// The engine's built-in layers.
    /// </summary>
    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>The name of the layer, "" for one with no name.</summary>
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";

        /// <summary>The bits of the layers named.</summary>
        public static int GetMask(params string[] layerNames) => layerNames
            .Where(name => !string.IsNullOrEmpty(name) && names.Contains(name))
            .Aggregate(0, (mask, name) => mask | 1 << System.Array.IndexOf(names, name));
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10
    }

    public enum RenderQueue
    {
        AlphaTest = 2450,
        Transparent = 3000
    }

    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
