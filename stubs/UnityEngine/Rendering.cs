// Stand-in for Unity's cameras, renderers, materials, textures, sprites, text assets and audio.
// Nothing is drawn: cameras project screen points for rays, materials keep a colour, textures keep
// their size, and playing a sound reports the clip's name.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public float depth;
        public RenderTexture targetTexture;

        /// <summary>The first active camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>The screen point's offset from the view's centre at one unit in front of the camera (perspective) or on its plane (orthographic).</summary>
        Vector3 ViewOffset(Vector3 screenPoint)
        {
            float aspect = (float)Screen.width / Screen.height;
            float halfHeight = orthographic ? orthographicSize : MathF.Tan(fieldOfView * MathF.PI / 360f);
            return new Vector3((screenPoint.x / Screen.width * 2 - 1) * halfHeight * aspect, (screenPoint.y / Screen.height * 2 - 1) * halfHeight, 0);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 offset = ViewOffset(position);
            return orthographic
                ? new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward)
                : new Ray(transform.position, transform.rotation * (offset + Vector3.forward));
        }

        /// <summary>position.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 offset = ViewOffset(position);
            return transform.position + transform.rotation * (orthographic ? offset + Vector3.forward * position.z : (offset + Vector3.forward) * position.z);
        }

        public void Render() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] Material instance;

        /// <summary>The renderer's own instance, copied from the shared material on first use.</summary>
        public Material material
        {
            get => instance ??= sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
            set => sharedMaterial = instance = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public enum TextureFormat { RGB24 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Engine.Report("sound: " + clip.name + (loop ? " (loop)" : ""));
        public void Stop() { }
    }
}
