// Stand-in for the Unity engine's rendering: renderers, meshes, textures and particles only hold
// values; the camera maps screen points to the world in a plain orthographic way.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    /// <summary>A blank placeholder image; it serves where a sprite or a texture is asked for.</summary>
    public class Sprite : Texture { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public void SetTexture(string property, Texture texture) => m_Textures[property] = texture;
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; } = new Mesh();
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
    public class TrailRenderer : Renderer { public void Clear() { } }
    public class LineRenderer : Renderer { }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Both modules return fixed values here, so loop is always false and duration always 1;
        /// Unity reads them from the particle system's own settings.
        /// </summary>
        public struct EmissionModule
        {
            public bool enabled => true;
            public float rateOverDistanceMultiplier => 0;
        }
        public struct MainModule
        {
            public bool loop => false;
            public float startDelayMultiplier => 0;
            public float startLifetimeMultiplier => 1;
            public float duration => 1;
        }
        public EmissionModule emission => default;
        public MainModule main => default;
        public void Play(bool withChildren = true) { }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting) { }
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Unlike Unity, whose Camera.main gives only an enabled camera tagged MainCamera and null
        /// when there is none, this stub falls back to any camera found under the loaded roots.
        /// </summary>
        public static Camera main => Messages.Roots().SelectMany(r => r.GetComponentsInChildren<Camera>())
            .OrderBy(c => c.CompareTag("MainCamera") ? 0 : 1).FirstOrDefault();

        /// <summary>An orthographic view: the screen centre lies on the camera's forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 screen) => new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.forward);

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float h = orthographicSize * 2, w = h * aspect;
            return transform.position + transform.right * ((screen.x / Screen.width - 0.5f) * w)
                + transform.up * ((screen.y / Screen.height - 0.5f) * h) + transform.forward * screen.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            float h = orthographicSize * 2, w = h * aspect;
            var d = world - transform.position;
            return new Vector3((Vector3.Dot(d, transform.right) / w + 0.5f) * Screen.width,
                (Vector3.Dot(d, transform.up) / h + 0.5f) * Screen.height, Vector3.Dot(d, transform.forward));
        }
    }
}
