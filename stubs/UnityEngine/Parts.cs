// A stand-in for the Unity engine: the plain parts (renderers, camera, sound, particles, bodies,
// scenes, UI). Nothing is drawn or heard; values are kept so that scripts and the host can read them.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0; }
        public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Renderer : Component
    {
        bool ownMaterial;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class TrailRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// This stub only writes a line to standard error, which the tests capture and match; Unity
        /// instead plays the clip through a temporary object at that position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.Error.WriteLine("audio: " + clip.name + " at " + position + " volume " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera's own enabled flag is not checked here, while Unity picks only an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && !go.destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        /// <summary>A fixed orthographic view: 60 pixels a unit, this camera at the centre of 960 × 540.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(480 + d.x * 60, 270 + d.y * 60, d.z);
        }
    }

    public class ParticleSystem : Component
    {
        Color startColor = new Color(1, 1, 1, 1);
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from here on, as nothing in this stub stops the system; in Unity a
        /// non-looping system stops playing once its particles have finished.
        /// </summary>
        public void Play() { isPlaying = true; }
        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
        }
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity { get; set; } = 7;
        public Vector3 angularVelocity { get; set; }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 v = angularVelocity + transform.rotation * torque * Time.deltaTime;
            if (v.magnitude > maxAngularVelocity) v = v * (maxAngularVelocity / v.magnitude);
            angularVelocity = v;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }

        /// <summary>The objects of the scene that have no parent.</summary>
        public GameObject[] GetRootGameObjects()
        {
            // Unlike Unity, which returns only the roots of this scene, the stub returns every
            // live root object whatever Scene value it is called on.
            return Engine.objects.FindAll(o => !o.destroyed && o.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static Scene activeScene = new Scene("");
        public static event Action<Scene> sceneLoaded;
        public static Scene GetActiveScene() { return activeScene; }

        /// <summary>Loads at the end of this frame.</summary>
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }

        internal static void RaiseSceneLoaded() { sceneLoaded?.Invoke(activeScene); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
        public float maxValue { get; set; } = 1;
    }
}
