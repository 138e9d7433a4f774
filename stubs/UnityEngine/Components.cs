// Stand-in of the Unity engine: built-in components (rendering, audio, particles, physics, GUI). Nothing is drawn or
// heard; each keeps the values scripts set, and audio and the simple physics advance with the player loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader in this stub, unlike Unity, where Shader.Find returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Material() { name = "Material"; }
        public Material(Material source) { name = source.name; shader = source.shader; foreach (var p in source.properties) properties[p.Key] = p.Value; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string property, Color value) => properties[property] = value;
        public Color GetColor(string property) => properties.TryGetValue(property, out object v) && v is Color c ? c : Color.white;
        public void SetTexture(string property, Texture value) => properties[property] = value;
        public Texture GetTexture(string property) => properties.TryGetValue(property, out object v) ? v as Texture : null;
        public void SetFloat(string property, float value) => properties[property] = value;
        public float GetFloat(string property) => properties.TryGetValue(property, out object v) && v is float f ? f : 0f;
        /// <summary>Every property of the standard shaders is there; the host may check what was set with IsSet.</summary>
        public bool HasProperty(string property) => true;
        public bool IsSet(string property) => properties.ContainsKey(property);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>Nothing is rendered: the pixels read are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>A blank image in PNG form.</summary>
        public byte[] EncodeToPNG() => Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
    }

    public class Cubemap : Texture
    {
        public Cubemap(int size, TextureFormat format, bool mipmap) { width = height = size; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public bool isCubemap, isPowerOfTwo;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public bool Create() => true;
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public Rect rect;
        public Texture2D texture;
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        public bool enabled = true;
        public bool isVisible = true;
        /// <summary>
        /// material and sharedMaterial hand back the same object in this stub, unlike Unity, where
        /// reading material clones the shared material for this renderer, so here a change made
        /// through material also shows on every renderer sharing it.
        /// </summary>
        public Material material { get => mats.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
        public Material[] sharedMaterials { get => mats; set => materials = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public float orthographicSize = 5f, fieldOfView = 60f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int cullingMask = -1;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main => Engine.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Engine.ActiveComponents().OfType<Camera>().Where(c => c.enabled).ToArray();
        public int renderCount { get; private set; }
        public void Render() => renderCount++;
        public bool RenderToCubemap(RenderTexture cubemap, int faceMask = 63) { renderCount++; return true; }
        public bool RenderToCubemap(Cubemap cubemap, int faceMask = 63) { renderCount++; return true; }
        /// <summary>A pinhole projection onto the Screen's pixels, as the engine's perspective camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float z = Math.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            return new Vector3(Screen.width / 2f + local.x * f / z, Screen.height / 2f + local.y * f / z, local.z);
        }
    }

    public enum LightShadows { None, Hard, Soft }
    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public LightShadows shadows;
        public float shadowBias = 0.05f, intensity = 1f, range = 10f;
        public Color color = Color.white;
        public LightType type = LightType.Directional;
    }

    public class ReflectionProbe : Behaviour
    {
        public int renderCount { get; private set; }
        public int RenderProbe() { renderCount++; return renderCount; }
    }

    public class Projector : Behaviour
    {
        public Material material;
        public float orthographicSize = 1f;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Every name gives layer 0 in this stub, unlike Unity, which returns that layer's index
        /// and -1 for a name that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName) => 0;
    }

    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    public class Animation : Behaviour
    {
        public string playing;
        public WrapMode wrapMode;
        public bool isPlaying => playing != null;
        public bool Play() => Play("default");
        public bool Play(string animation) { playing = animation; return true; }
        public void CrossFade(string animation) => playing = animation;
        public void CrossFade(string animation, float fadeLength) => playing = animation;
        public void Stop() => playing = null;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public bool isStopped { get; private set; }
        public bool isPlaying => !isStopped;
        public bool loop = true;
        public int particleCount { get; private set; }
        public void Emit(int count) => particleCount += count;
        public void Play() => isStopped = false;
        public void Stop() => isStopped = true;
        public void Clear() => particleCount = 0;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; a blank placeholder lasts the default, which the host may change.</summary>
        public float length = DefaultLength;
        public static float DefaultLength = 120f;
    }

    /// <summary>Plays in real time: isPlaying turns false when the clip's length has passed, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, playOnAwake = true, ignoreListenerVolume, mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; time = 0; }
        /// <summary>
        /// The clip is neither played nor timed in this stub, unlike Unity, which plays it once
        /// over what the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() => isPlaying = false;
        internal override void OnEngineAwake() { if (playOnAwake && clip != null && enabled) Play(); }
        internal override void OnEngineFrame()
        {
            if (!isPlaying || !enabled) return;
            time += Time.unscaledDeltaTime;
            if (clip == null || time < clip.length) return;
            if (loop) time -= clip.length; else Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Force to velocity to position in the fixed step, with no collisions.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public Vector3 centerOfMass;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode switch
            {
                ForceMode.Force => force / mass * Time.fixedDeltaTime,
                ForceMode.Acceleration => force * Time.fixedDeltaTime,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        internal override void OnEngineFixedStep()
        {
            // Only velocity moves the body in this stub; useGravity, drag and angular velocity are
            // kept but never applied, unlike Unity, where gravity and drag change the velocity
            // each physics step.
            if (!isKinematic) transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class MeshCollider : Collider { public bool convex; }

    public class CharacterController : Collider
    {
        public bool isGrounded;
        public Vector3 velocity { get; private set; }
        /// <summary>Adds the motion to the position; there is nothing to collide with.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // isGrounded is left as the host set it in this stub, unlike Unity, where Move updates
            // it from the collisions of that move.
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    /// <summary>What the host's physics hands to OnCollisionEnter/Stay/Exit.</summary>
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Vector3 impulse, relativeVelocity;
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }
}
