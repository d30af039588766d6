/*
 * Applies per-layer cull distances to the camera at start and again every frame, so changes to
 * distances take effect while running.
 */
using UnityEngine;

public class CullDistances : MonoBehaviour {

    public float[] distances;

    void Start()
    {
        Camera cam = GetComponent<Camera>();
        cam.layerCullDistances = distances;
    }

    void Update()
    {
        Camera cam = GetComponent<Camera>();
        cam.layerCullDistances = distances;
    }
}
