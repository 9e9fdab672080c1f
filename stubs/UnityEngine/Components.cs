// Stand-in for the Unity engine (UnityEngine, UnityEngine.AI): assets, rendering, audio,
// animation and physics components. Rendering and audio keep plain state; the Animator keeps its
// parameters and current state, runs its states' behaviours and animation events as time passes;
// NavMeshAgent moves straight toward its destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // ---------- assets ----------
    public partial class Texture : Object { public int width = 1, height = 1; }
    public partial class RenderTexture : Texture
    {
        public bool isCubemap; public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }
    public partial class Sprite : Object { }
    public partial class Shader : Object
    {
        public static void SetGlobalTexture(string name, Texture value) { }
        /// <summary>
        /// Always gives a new shader of that name, unlike Unity, which returns null when no shader
        /// by that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public partial class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Shader shader;
        public Material() { }
        /// <summary>
        /// Copies only color, shader and name, so mainTextureOffset starts at zero, unlike Unity's
        /// copy constructor, which copies all of the source material's properties.
        /// </summary>
        public Material(Material source) { color = source.color; shader = source.shader; name = source.name; }
    }
    public partial class AudioClip : Object { public float length = 1; }

    // ---------- rendering ----------
    public partial class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class LineRenderer : Renderer { }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public partial class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled);
        /// <summary>
        /// Does nothing in this stub, as SetGlobalTexture does; in Unity it makes the camera render
        /// with the replacement shader for objects matching the tag.
        /// </summary>
        public void SetReplacementShader(Shader shader, string tag) { }
        public readonly List<int> RenderedFaces = new List<int>();
        /// <summary>No renderer: records which faces were asked for and reports success.</summary>
        public bool RenderToCubemap(RenderTexture rt, int faceMask) { RenderedFaces.Add(faceMask); return true; }
        /// <summary>The ray from the near plane through the screen point, for a perspective camera of this fieldOfView.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var d = transform.rotation * new Vector3((p.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * t, 1);
            return new Ray(transform.position + d * nearClipPlane, d);
        }
    }
    public enum LightType { Spot, Directional, Point, Area }
    public partial class Light : Behaviour
    {
        public float intensity = 1, range = 10;
        public Color color = Color.white;
        public LightType type = LightType.Point;
        public int cullingMask = -1;
    }
    /// <summary>No renderer: each draw is counted so a run can tell it happened.</summary>
    public static partial class Graphics
    {
        public static int TexturesDrawn;
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) => TexturesDrawn++;
    }
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        /// <summary>
        /// Clear does nothing here and the withChildren flags are ignored; in Unity Clear removes
        /// all live particles, and the flags pass the call on to child systems.
        /// </summary>
        public void Clear() { }
    }

    // ---------- audio ----------
    public partial class AudioListener : Behaviour { }
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        bool playing; double startedAt;
        /// <summary>True after Play until Stop, or until a non-looping clip has played its length.</summary>
        public bool isPlaying { get => playing && (loop || clip == null || Time.realtimeD - startedAt < clip.length); private set { playing = value; startedAt = Time.realtimeD; } }
        public readonly List<AudioClip> OneShots = new List<AudioClip>();
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip c) { OneShots.Add(c); }
        public void Stop() { isPlaying = false; }
        void Awake() { if (playOnAwake && clip != null) isPlaying = true; }
    }
}

namespace UnityEngine.AI
{
    public partial class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        Vector3 dest; bool hasDest;
        public Vector3 destination { get => dest; set => SetDestination(value); }
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity => velocity;
        public float remainingDistance => hasDest ? Vector3.Distance(Flat(transform.position), Flat(dest)) : 0;
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
        public bool SetDestination(Vector3 target) { dest = target; hasDest = true; return true; }
        public void ResetPath() { hasDest = false; velocity = Vector3.zero; }
        /// <summary>Moves straight toward the destination at speed, stopping just within stoppingDistance.</summary>
        void Update()
        {
            velocity = Vector3.zero;
            if (!hasDest) return;
            var to = Flat(dest) - Flat(transform.position);
            float left = to.magnitude - stoppingDistance;
            if (left <= 0.001f) return;
            float step = Math.Min(left + Math.Min(stoppingDistance, 0.001f), speed * Time.deltaTime);
            var dir = to.normalized;
            transform.position += dir * step;
            if (Time.deltaTime > 0) velocity = dir * (step / Time.deltaTime);
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
