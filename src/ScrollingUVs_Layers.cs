/*
 * Scrolls a texture offset by uvAnimationRate per second. The offset keeps growing while the
 * renderer is disabled, and only the material update is skipped.
 */
using UnityEngine;

public class ScrollingUVs_Layers : MonoBehaviour {
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
    public string textureName = "_MainTex";
    Vector2 uvOffset = Vector2.zero;
 
    void LateUpdate() 
    {
        uvOffset += ( uvAnimationRate * Time.deltaTime );
        if(GetComponent<Renderer>().enabled)
        {
            // sharedMaterial is used, so every renderer sharing this material scrolls too.
            GetComponent<Renderer>().sharedMaterial.SetTextureOffset(textureName, uvOffset );
        }
    }
}
