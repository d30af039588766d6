using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from fresh saved data with the tutorial done, and fails if a script threw
/// inside the player loop.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameScene scene;

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        StaticData.Init();
        StaticData.LoadDefault();
        StaticData.ally_info.Init(0, 0);
        StaticData.Tutorial = true;
        StaticData.MissionLevel = 1;
        StaticData.PlayerModel = EnumNameModelBirds.Owl;
        UnityEngine.Random.InitState(7);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Time.timeScale = 1;
        Host.Errors.Clear();
    }

    /// <summary>Loads the game scene and runs its first frame.</summary>
    protected GameScene Load(Action<GameScene> extra = null)
    {
        scene = GameScene.Load(extra);
        Host.Run(Host.frameTime);
        return scene;
    }

    protected PlayerController Player { get { return scene.player; } }
    protected PlayerStats Stats { get { return scene.player.Stats; } }

    /// <summary>The host's contact: other enters the trigger on target.</summary>
    protected static void Touch(Component target, Component other, string message = "OnTriggerEnter")
    {
        target.SendMessage(message, other.GetComponent<Collider>());
    }

    /// <summary>
    /// The host's contacts as other comes at the player from afar: each reach trigger hears it
    /// within its radius, until the button shows.
    /// </summary>
    protected void Approach(Component other, UnityEngine.UI.Button button)
    {
        for (float distance = 40; distance >= 0 && !button.gameObject.activeSelf; distance--)
        {
            other.transform.position = Player.position + Vector3.forward * distance;
            foreach (InterractableSercher reach in Player.GetComponentsInChildren<InterractableSercher>())
                if (reach.GetComponent<SphereCollider>().radius >= distance) Touch(reach, other);
        }
    }

    /// <summary>Pops an NPC of the pool at a place, as the spawner does.</summary>
    protected NPCBehaviour Spawn(string key, Vector3 position)
    {
        Transform npc = scene.bots.GetNPCWithKeyCatch(key);
        npc.position = position;
        return npc.GetComponent<NPCBehaviour>();
    }

    /// <summary>On the catch mission: its target snake, brought into reach and grabbed.</summary>
    protected NPCBehaviour GrabTheSnake()
    {
        StaticData.MissionLevel = 4;
        Load();
        NPCBehaviour snake = scene.task.Current_task.point.GetComponent<NPCBehaviour>();
        snake.position = Player.position + Vector3.forward;
        Touch(Player.inter_serch, snake);
        Host.Click(scene.grab);
        return snake;
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
        Assert.Empty(Host.Errors);
    }
}
