// Stand-in for the Unity engine (UnityEngine.dll): the built-in components and assets the game uses.
// Nothing is drawn or heard: renderers, materials, textures, meshes, animations and the animator keep their
// values; Camera maps screen to world orthographically, Physics.Raycast hits enabled BoxColliders, and a
// playing AudioSource's time advances with the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.sceneObjects)
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                            return c;
                    }
                return null;
            }
        }

        /// <summary>
        /// Always maps orthographically, even when orthographic is false. The offset runs along
        /// world axes, ignoring the camera's rotation, and screen.z is added to the position as is;
        /// Unity instead treats screen.z as a distance along the camera's forward axis.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 offset = new Vector3((screen.x / Screen.width * 2f - 1f) * halfWidth, (screen.y / Screen.height * 2f - 1f) * halfHeight, screen.z);
            return transform.position + offset;
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        /// <summary>
        /// Only enabled BoxColliders are hit, with no layer or trigger filtering. Each box is
        /// tested as the world-aligned bounds of its eight transformed corners rather than as the
        /// rotated box. A ray starting inside a box hits it at distance zero, unlike Unity, which
        /// does not report colliders that contain the origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (GameObject go in Engine.sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                    continue;
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled)
                    continue;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = box.center + Vector3.Scale(box.size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = go.transform.TransformPoint(corner);
                    min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                    max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
                }
                float t;
                if (intersect(ray, min, max, out t) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = box, distance = t, point = ray.GetPoint(t) };
                }
            }
            return hitInfo.collider != null;
        }

        static bool intersect(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-09f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        t = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return near <= far;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Returns a new Shader for any name, unlike Unity, which returns null when no shader of
        /// that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < w && y < h)
                pixels[y * w + x] = color;
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        /// <summary>
        /// Takes an array of any length as the new pixels, unlike Unity, which rejects an array
        /// smaller than width times height.
        /// </summary>
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Apply() { }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }

        internal override Object CloneAsset()
        {
            Mesh copy = (Mesh)base.CloneAsset();
            copy._vertices = (Vector3[])_vertices.Clone();
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] _materials = new Material[1];
        /// <summary>
        /// Returns the stored material itself, whereas Unity's getter instantiates a copy for this
        /// renderer.
        /// </summary>
        public Material material { get { return _materials[0]; } set { _materials = new Material[] { value }; } }
        public Material[] materials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
    }

    // bakes the pose of a skinned mesh; with nothing drawn there is no pose: an empty mesh
    public class SkinnedMeshRenderer : Renderer
    {
        public void BakeMesh(Mesh mesh) { mesh.vertices = new Vector3[0]; }
    }

    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        /// <summary>
        /// Any index is stored, with no position count to check it against, unlike Unity, which
        /// rejects an index outside positionCount.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        /// <summary>
        /// An unknown name creates and stores a new state, unlike Unity, which returns null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState { name = name };
                return state;
            }
        }
        public bool isPlaying { get { return playing != null; } }
        public bool Play() { playing = ""; return true; }
        /// <summary>
        /// Always returns true and only records the name, whereas Unity returns false for a missing
        /// clip; isPlaying then stays true, as nothing ends the animation.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;

        T get<T>(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return get<bool>(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return get<float>(name); }
    }

    public class AudioClip : Object
    {
        readonly float _length;
        public AudioClip(string name, float length)
        {
            this.name = name;
            _length = length;
        }
        public float length { get { return _length; } }
    }

    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> all = new List<AudioSource>();
        bool paused;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }

        public AudioSource() { all.Add(this); }

        public void Play()
        {
            if (!paused)
                time = 0;
            paused = false;
            isPlaying = true;
        }
        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }
        public void Stop()
        {
            isPlaying = paused = false;
            time = 0;
        }

        internal static void AdvanceAll(float step)
        {
            all.RemoveAll(s => s.destroyed);
            foreach (AudioSource s in all)
            {
                if (!s.isPlaying || !s.gameObject.activeInHierarchy)
                    continue;
                s.time += step;
                float length = s.clip == null ? 0 : s.clip.length;
                if (s.time >= length)
                {
                    if (s.loop && length > 0)
                        s.time %= length;
                    else
                        s.Stop();
                }
            }
        }
    }

    public static class RenderSettings
    {
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
        public static bool PlayFullScreenMovie(string path)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }
}
