// Stand-in for the renderer side of Unity's standard image effects
// (UnityStandardAssets.ImageEffects): the effect's material is made from its shader, and a
// distortion hands its values to that material and blits through it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        Material effectMaterial;

        protected Material material
        {
            get
            {
                if (effectMaterial == null) effectMaterial = new Material(shader);
                return effectMaterial;
            }
        }
    }

    public static class ImageEffects
    {
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetFloat("_Angle", angle);
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
            Graphics.Blit(source, destination, material);
        }
    }
}
