/*
 * Scrolls water waves each frame, also in the editor, by writing _WaveOffset into the renderer's
 * shared material from its WaveSpeed and _WaveScale.
 */
using UnityEngine;
namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour {
        void Update()
        {
            Renderer theRenderer = GetComponent<Renderer>();
            if (!theRenderer) return;

            // The shared material is edited, so every renderer using it scrolls together.
            Material sharedMaterial = theRenderer.sharedMaterial;
            if (!sharedMaterial) return;

            Vector4 waveSpeed = sharedMaterial.GetVector("WaveSpeed");
            float waveScale = sharedMaterial.GetFloat("_WaveScale");

            float t = (Time.time/20.0f);
            Vector4 offsetClamped = waveSpeed*(t*waveScale);
            // At time 40, t is 2; with _WaveScale 0.5 and speed x 1.5, x is 1.5 and wraps to 0.5.
            Vector4 offsetVec4 = new Vector4(Mathf.Repeat(offsetClamped.x, 1.0f),
                                             Mathf.Repeat(offsetClamped.y, 1.0f),
                                             Mathf.Repeat(offsetClamped.z, 1.0f),
                                             Mathf.Repeat(offsetClamped.w, 1.0f));

            sharedMaterial.SetVector("_WaveOffset", offsetVec4);
        }
    }
}
