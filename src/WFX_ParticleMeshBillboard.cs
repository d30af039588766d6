/*
 * Keeps a particle mesh facing the camera. Awake gives the renderer its own mesh copy and saves
 * its vertices, and before each render the vertices are rewritten from that copy.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {
    Mesh mesh;
    Vector3[] vertices;
    Vector3[] rvertices;

    void Awake()
    {
        mesh = (Mesh)Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
        GetComponent<ParticleSystemRenderer>().mesh = mesh;

        vertices = new Vector3[mesh.vertices.Length];
        for (int i=0;i<vertices.Length;i++)
            vertices[i] = mesh.vertices[i];

        rvertices = new Vector3[vertices.Length];
    }

    void OnWillRenderObject()
    {
        if (mesh == null || Camera.current == null) return;

        Quaternion cr = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
        Quaternion ir = Quaternion.Inverse(transform.rotation);

        for (int i=0; i<rvertices.Length;++i)
        {
            rvertices[i] = cr * vertices[i];
            // Camera rotation first, then the inverse of the object's rotation, so the object's
            // own rotation at render time restores the camera's orientation.
            rvertices[i] = ir * rvertices[i];
        }

        mesh.vertices = rvertices;
    }
}
