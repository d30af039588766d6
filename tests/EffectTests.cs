/*
 * Checks that the image-effect and scene-effect scripts do their work when the host drives frames.
 * Each scene is built inside Host.LoadScene, then Host.Render or Host.Run moves it on. The
 * assertions read back materials, camera settings, transforms and animator speed. GameTest
 * supplies fresh saved data, and its Dispose fails the test if a script threw during the loop.
 */
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

public class EffectTests : GameTest
{
    [Fact]
    public void Job34_ImageEffects()
    {
        // Two separate Shader objects let Assert.Same tell which effect put which shader on its
        // blit material.
        Shader sepiaShader = new Shader(), twirlShader = new Shader();
        Camera sepia = null, twirl = null, vortex = null;
        Host.LoadScene(() =>
        {
            sepia = GameScene.New<Camera>("Sepia");
            sepia.gameObject.AddComponent<SepiaToneEffect>().shader = sepiaShader;
            twirl = GameScene.New<Camera>("Twirl");
            twirl.gameObject.AddComponent<TwirlEffect>().shader = twirlShader;
            vortex = GameScene.New<Camera>("Vortex");
            vortex.gameObject.AddComponent<VortexEffect>().angle = 30;
            // The assertions read each effect's material through targetTexture.blitMaterial, so
            // every camera gets its own texture.
            foreach (Camera cam in new[] { sepia, twirl, vortex }) cam.targetTexture = new RenderTexture();
        });
        Host.Render();
        Assert.Same(sepiaShader, sepia.targetTexture.blitMaterial.shader);
        Material swirl = twirl.targetTexture.blitMaterial;
        Assert.Same(twirlShader, swirl.shader);
        // The test sets nothing on TwirlEffect, so 50 for _Angle and 0.3 in _CenterRadius.z come
        // from the effect itself. For the vortex, the angle of 30 set above is expected to come
        // through unchanged.
        Assert.Equal(50, swirl.GetFloat("_Angle"));
        Assert.Equal(0.3f, swirl.GetVector("_CenterRadius").z);
        Assert.Equal(30, vortex.targetTexture.blitMaterial.GetFloat("_Angle"));
        // The 0.4 in _CenterRadius.w is likewise not set by the test.
        Assert.Equal(0.4f, vortex.targetTexture.blitMaterial.GetVector("_CenterRadius").w);
    }

    [Fact]
    public void Job34_SceneEffects()
    {
        // These materials have no shader and only hold properties. The water material carries
        // WaveSpeed (1,2,3,4) and _WaveScale 0.5, the inputs of the offset checked after one
        // second.
        Material water = new Material(null), layers = new Material(null);
        water.SetVector("WaveSpeed", new Vector4(1, 2, 3, 4));
        water.SetFloat("_WaveScale", 0.5f);
        Camera cam = null;
        GameObject sparks = null, embers = null, parent = null;
        WFX_ParticleMeshBillboard billboard = null;
        Animator animator = null;
        // 32 entries, one per layer, the length Unity uses for Camera.layerCullDistances.
        float[] distances = new float[32];
        Host.LoadScene(() =>
        {
            GameScene.New<WaterBasic>("Water").gameObject.AddComponent<Renderer>().sharedMaterial = water;
            ScrollingUVs_Layers clouds = GameScene.New<ScrollingUVs_Layers>("Clouds");
            clouds.gameObject.AddComponent<Renderer>().sharedMaterial = layers;
            cam = GameScene.New<CullDistances>("Camera").gameObject.AddComponent<Camera>();
            cam.GetComponent<CullDistances>().distances = distances;
            cam.transform.eulerAngles = new Vector3(0, 90, 0);
            sparks = GameScene.New<WFX_AutoDestructShuriken>("Sparks").gameObject;
            embers = GameScene.New<WFX_AutoDestructShuriken>("Embers").gameObject;
            embers.GetComponent<WFX_AutoDestructShuriken>().OnlyDeactivate = true;
            // A single vertex at (1,0,0) lets the billboard's turn be read directly from
            // vertices[0] after rendering.
            Mesh quad = new Mesh { vertices = new[] { new Vector3(1, 0, 0) } };
            GameScene.New<ParticleSystemRenderer>("Billboard").mesh = quad;
            billboard = GameObject.Find("Billboard").AddComponent<WFX_ParticleMeshBillboard>();
            parent = new GameObject("Target");
            GameScene.New<iAmYourMarck>("Mark", parent.transform).rotation = new Vector3(90, 0, 0);
            animator = new GameObject("Animated").AddComponent<Animator>();
        });
        Host.Run(1);
        Vector4 offset = water.GetVector("_WaveOffset");
        // Expected y is Repeat(WaveSpeed.y * time / 20 * _WaveScale, 1). That is Repeat(2 * t / 20
        // * 0.5, 1), or t / 20 wrapped into [0,1), compared to four decimals.
        Assert.Equal(Mathf.Repeat(2 * Time.time / 20 * 0.5f, 1), offset.y, 4);
        Assert.Equal(1, layers.GetTextureOffset("_MainTex").x, 1);
        // Same, not Equal: the camera must hold the very array CullDistances was given.
        Assert.Same(distances, cam.layerCullDistances);
        Host.Render();
        Vector3 turned = billboard.GetComponent<ParticleSystemRenderer>().mesh.vertices[0];
        // (0,0,-1) is (1,0,0) rotated by the camera's 90-degree yaw about y, set in the scene
        // above.
        Assert.Equal(new Vector3(0, 0, -1), turned);
        // Unity's overloaded == makes a destroyed object compare equal to null. So Sparks is
        // destroyed, while Embers, with OnlyDeactivate, is only switched off.
        Assert.True(sparks == null);
        Assert.False(embers == null);
        Assert.False(embers.activeSelf);
        embers.SetActive(true);
        // Turned back on, Embers switches itself off again within 0.6 seconds.
        Host.Run(0.6f);
        Assert.False(embers.activeSelf);

        Transform mark = parent.transform.GetChild(0);
        mark.position = new Vector3(0, 7, 0);
        parent.transform.position = new Vector3(5, 0, 9);
        // One frame after moving the parent to (5,0,9), the mark is expected at (5,7,9): its own
        // height of 7 over the parent's x and z. Its 90-degree x rotation must also be kept.
        Host.Run(Host.frameTime);
        Assert.Equal(new Vector3(5, 7, 9), mark.position);
        Assert.Equal(90, mark.localEulerAngles.x, 1);

        animator.SetFloat("Speed", 0.5f);
        var motion = new MotionSpeedSMB();
        // The state-machine behaviour is called directly with a default state info. On update,
        // animator.speed takes the Speed parameter of 0.5. On exit it goes back to 1.
        motion.OnStateUpdate(animator, default(AnimatorStateInfo), 0);
        Assert.Equal(0.5f, animator.speed);
        motion.OnStateExit(animator, default(AnimatorStateInfo), 0);
        Assert.Equal(1, animator.speed);
    }
}
