// Stand-in for the Unity engine's built-in components: trigger colliders and rigidbodies, meshes
// and their combining, sound, legacy Animation, Animator, cameras and canvases. Nothing is drawn
// or heard; each keeps the state that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        internal int id;

        public Rigidbody attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Vector3 worldCenter { get { return transform.position; } }
        /// <summary>
        /// Any collider other than a box has no size here, unlike Unity's sphere, capsule and mesh
        /// colliders, so it counts as touching only when its centre lies strictly inside a box, and
        /// never touches another sizeless one.
        /// </summary>
        internal virtual Vector3 worldSize { get { return Vector3.zero; } }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = worldCenter - other.worldCenter;
            Vector3 reach = (worldSize + other.worldSize) / 2;
            return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y && Mathf.Abs(d.z) < reach.z;
        }
    }

    /// <summary>An axis-aligned box around the object's position plus center.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 worldCenter { get { return transform.position + center; } }
        /// <summary>
        /// The box ignores the transform's rotation and scale, while Unity turns and scales a box
        /// collider with its object.
        /// </summary>
        internal override Vector3 worldSize { get { return size; } }
    }

    public class Rigidbody : Component
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        /// <summary>Replaces this mesh with the given meshes, each vertex put through its matrix.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var joined = new List<Vector3>();
            var joinedTriangles = new List<int>();
            foreach (var part in combine.Where(c => c.mesh != null))
            {
                int offset = joined.Count;
                joined.AddRange(part.mesh.vertices.Select(v => useMatrices ? part.transform.MultiplyPoint(v) : v));
                joinedTriangles.AddRange(part.mesh.triangles.Select(t => t + offset));
            }
            vertices = joined.ToArray();
            triangles = joinedTriangles.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        Mesh own;

        public Mesh sharedMesh;

        /// <summary>The filter's own copy of sharedMesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (own == null || own != sharedMesh)
                {
                    own = new Mesh { name = sharedMesh?.name };
                    if (sharedMesh != null)
                    {
                        own.vertices = sharedMesh.vertices.ToArray();
                        own.triangles = sharedMesh.triangles.ToArray();
                    }
                    sharedMesh = own;
                }
                return own;
            }
            set
            {
                own = value;
                sharedMesh = value;
            }
        }
    }

    public class MeshRenderer : Component
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity it turns false once the clip
        /// has played out.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public int layer;
    }

    /// <summary>Legacy animation: remembers each state's layer and the clip it plays now.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public string playingClip { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var state)) states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public bool Play(string animation)
        {
            playingClip = animation;
            // Returns true even for a name with no clip behind it, where Unity's Play returns
            // false.
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f) { playingClip = animation; }
        public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f) { playingClip = animation; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
