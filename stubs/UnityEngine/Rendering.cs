// Stand-in for Unity's animation and rendering side. Nothing is drawn and no state machine runs:
// these types hold the values that scripts give them and hand them on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// Only the exact name given to Play matches, while Unity also matches the layer-qualified
        /// form such as "Base Layer.Jump".
        /// </summary>
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Holds its parameters and the last state played; animation events come from the host.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        string state;
        public float speed = 1;

        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }
        /// <summary>
        /// The trigger stays set until ResetTrigger, since no transition consumes it as one does in
        /// Unity.
        /// </summary>
        public void SetTrigger(string name) { SetBool(name, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out float v) ? v : 0; }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public sealed class Animation : Behaviour { }

    public sealed class Camera : Behaviour
    {
        public static Camera current;
        public float[] layerCullDistances = new float[32];
        public RenderTexture targetTexture;
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public sealed class SkinnedMeshRenderer : Renderer { }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh;
    }

    /// <summary>Plays from when it wakes: alive for its duration, or for ever when it loops.</summary>
    public sealed class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;
        readonly float started = Time.time;

        public bool IsAlive(bool withChildren)
        {
            if (loop || Time.time - started < duration) return true;
            return withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
        }
    }

    public sealed class Shader : Object { }

    /// <summary>Keeps every value a script sets, by property name.</summary>
    public sealed class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) ? (float)v : 0; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public Vector4 GetVector(string name) { return values.TryGetValue(name, out object v) ? (Vector4)v : new Vector4(); }
        public void SetTextureOffset(string name, Vector2 value) { values[name + "_ST"] = value; }
        public Vector2 GetTextureOffset(string name) { return values.TryGetValue(name + "_ST", out object v) ? (Vector2)v : Vector2.zero; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>Remembers what was last blitted into it, and through which material.</summary>
    public sealed class RenderTexture : Texture
    {
        public Texture blitSource;
        public Material blitMaterial;
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture and pivot are dropped, so the sprite keeps only its rect, unlike
            // Unity's, which keeps both.
            return new Sprite { rect = rect };
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])points.Clone(); } set { points = (Vector3[])value.Clone(); } }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static float ambientIntensity = 1;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            // A null dest throws here, while Unity's Blit draws to the screen when dest is null.
            dest.blitSource = source;
            dest.blitMaterial = mat;
        }
    }

    /// <summary>Editor-only drawing: nothing to draw outside the editor.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public sealed class Canvas : Behaviour { }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
