// Stand-in for the Unity engine's components: Component, Transform, Behaviour, MonoBehaviour,
// colliders, renderers and the camera. Rotation is kept as Euler angles and does not turn child
// positions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public Collider collider { get { return owner.collider; } }

        public Camera camera { get { return owner.camera; } }

        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, null, options); }

        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position is kept: localScale and localRotation stay as they were,
                // so world scale and rotation change, unlike Unity, which keeps all three.
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        internal Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                // E.g. a parent at (100, 0, 0) with lossy scale (2, 2, 1) and localPosition (10,
                // 5, 0) gives (120, 10, 0), whatever the parent's rotation.
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = parentTransform.position;
                return new Vector3(p.x + s.x * localPosition.x, p.y + s.y * localPosition.y, p.z + s.z * localPosition.z);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = parentTransform.position;
                localPosition = new Vector3(Divide(value.x - p.x, s.x), Divide(value.y - p.y, s.y), Divide(value.z - p.z, s.z));
            }
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : new Quaternion(value.eulerAngles - parentTransform.rotation.eulerAngles); }
        }

        public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

        /// <summary>A direct child by name, inactive ones included.</summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set { Engine.SetEnabled(this, value); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Only BoxCollider overrides these two, so any other collider type never contains a point
        /// and never overlaps, unlike Unity's sphere, capsule and mesh colliders.
        /// </summary>
        internal virtual bool Contains(float x, float y) { return false; }

        internal virtual bool Overlaps(Collider other) { return false; }
    }

    /// <summary>An axis-aligned box in x and y; z only orders raycast hits.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        /// <summary>
        /// Unity's default box is 1 x 1 x 1.
        /// </summary>
        public Vector3 size = new Vector3(40, 40, 1);

        void Bounds(out float minX, out float minY, out float maxX, out float maxY)
        {
            // The box moves and scales with the transform but never turns, unlike Unity's. E.g.
            // position (0, 0), lossy scale (2, 1), center (5, 0) and the default size give x from
            // -30 to 50 and y from -20 to 20.
            Vector3 p = transform.position, s = transform.lossyScale;
            float cx = p.x + center.x * s.x, cy = p.y + center.y * s.y;
            float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
            minX = cx - hx; maxX = cx + hx; minY = cy - hy; maxY = cy + hy;
        }

        internal override bool Contains(float x, float y)
        {
            Bounds(out float minX, out float minY, out float maxX, out float maxY);
            return x >= minX && x <= maxX && y >= minY && y <= maxY;
        }

        internal override bool Overlaps(Collider other)
        {
            if (!(other is BoxCollider box)) return false;
            Bounds(out float aMinX, out float aMinY, out float aMaxX, out float aMaxY);
            box.Bounds(out float bMinX, out float bMinY, out float bMaxX, out float bMaxY);
            return aMinX < bMaxX && bMinX < aMaxX && aMinY < bMaxY && bMinY < aMaxY;
        }
    }

    /// <summary>Renderers draw nothing here; they only keep whether they would draw.</summary>
    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Every camera shares one fixed orthographic mapping: a 960 x 640 screen whose centre is world
    /// (0, 0), one world unit a pixel, the camera at z 0 looking along +z.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 world = ScreenToWorldPoint(position);
            return new Ray(new Vector3(world.x, world.y, 0), new Vector3(0, 0, 1));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width / 2, position.y - Screen.height / 2, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ToScreen(position); }

        /// <summary>The part of the screen the camera draws into, kept for whoever reads it; the mapping stays fixed.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 320;

        internal static Vector3 ToScreen(Vector3 position)
        {
            return new Vector3(position.x + Screen.width / 2, position.y + Screen.height / 2, position.z);
        }
    }
}
