/*
 * Keeps a pooled population of NPCs around the player. After Init, a coroutine wakes every
 * respawn_cd seconds. It returns spawned NPCs beyond destroy_radius_sqr to the MonoPull, unless
 * they are flagged dontDestroy, and spawns one more while the count is below max_objects. Spawn
 * points are random positions in a ring around the player, found by raycasting down from above.
 * The layer of the ground that is hit selects a BotSet, whose keys decide which pool entry is
 * popped. Each pooled object gets one NPCNode and one set of event subscriptions, and its events
 * are relayed through this controller's own events.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BotController : MonoBehaviour
{
    public class NPCNode
    {
        public GameObject obj;
        public string pull_key;
        public bool inited;

        public Vector3 position { get { return obj.transform.position; } }

        private NPCBehaviour npc;
        public NPCBehaviour NPC { get { return npc; } }

        public NPCNode(GameObject obj, string pull_key)
        {
            this.obj = obj;
            this.pull_key = pull_key;

            npc = obj.GetComponent<NPCBehaviour>();
        }
    }

    public static BotController Instance;

    public float max_spawn_radius;
    public float min_spawn_radius;
    /// <summary>
    /// Squared, so it is compared directly with SqrMagnitude.
    /// </summary>
    public float destroy_radius_sqr;

    public int max_objects;
    public float respawn_cd;
    public LayerMask layer_mask;

    public BotSet[] setOfBot;


    private MonoPull pull;

    private List<NPCNode> objects_spawned;
    private List<NPCNode> all_inited_npc;

    private Transform player;

    private PlayerController playerController;

    public event Action<NPCBehaviour> OnInit;
    public event Action<NPCBehaviour> OnSpawn;
    public event Action<NPCBehaviour> OnEated;
    public event Action<NPCBehaviour> OnDeath;
    public event Action<NPCBehaviour> onGrap;
    public event Action<NPCBehaviour> onDrop;

    /// <summary>
    /// Raycasts start this far above the player's height.
    /// </summary>
    const float _aux_height = 1000f;
    /// <summary>
    /// Set as a side effect of GetRndSpawnPosition and read by GetRndObject, so a position must be
    /// found before a key is picked.
    /// </summary>
    BotSet currentBotSet;

    /// <summary>
    /// Keyed by layer; Add throws if two BotSets share a layer.
    /// </summary>
    private Dictionary<int, BotSet> botSetDictionary;

    public void Init()
    {
        Instance = this;

        objects_spawned = new List<NPCNode>();
        all_inited_npc = new List<NPCNode>();

        pull = MonoPull.Instance;
        player = MainConroller.Instance.player.transform;
        playerController = MainConroller.Instance.player;

        // The coroutine's first step is a wait, so the dictionary filled below is ready before any
        // spawn.
        StartCoroutine("cr_SpawnCD");

        FillSetOfBotDictitonary();
    }

    void FillSetOfBotDictitonary()
    {
        botSetDictionary = new Dictionary<int, BotSet>();
        foreach (BotSet botSet in setOfBot)
        {
            botSetDictionary.Add(botSet.objectWithAllowedLayer.layer, botSet);
        }
    }

    public List<NPCBehaviour> GetSpawnedObjects()
    {
        return objects_spawned.Select(i => i.NPC).ToList();
    }

    IEnumerator cr_SpawnCD()
    {
        var wfs = new WaitForSeconds(respawn_cd);
        while (true)
        {
            yield return wfs;

            // Iterates backwards because ReturnInPull removes entries from this list.
            for (int i = objects_spawned.Count - 1; i >= 0; i--)
            {
                if (Vector3.SqrMagnitude(objects_spawned[i].position - player.position) > destroy_radius_sqr && !objects_spawned[i].NPC.dontDestroy)
                    ReturnInPull(objects_spawned[i]);
            }

            // At most one NPC is added per tick.
            if (objects_spawned.Count < max_objects)
                Spawn();
        }
    }

    public Transform GetNPCWithKey(string key)
    {
        Transform goalNpc = null;

        // Uses Contains, so a key matches any pull_key it is a substring of; if none is spawned, a
        // new one is spawned, or null is returned when no position is found.
        NPCNode targetNpc = objects_spawned.FirstOrDefault(npc => npc.pull_key.Contains(key));

        if (targetNpc == null)
        {
            goalNpc = spawnWithKey(key);
        }
        else
        {
            goalNpc = targetNpc.NPC.trans;
        }

        return goalNpc;
    }

    public Transform GetNPCWithKeyCatch(string key)
    {
        return spawnWithKey(key);
    }

    Transform spawnWithKey(string key)
    {
        bool error = false;
        // The ground check still runs, but the caller's key is used whichever BotSet the ground
        // selected.
        var pos = GetRndSpawnPosition(out error);
        if (error) return null;

        var NPC = pull.Pop(key);
        NPC.transform.position = pos;
        NPCBehaviour npc = NPC.GetComponent<NPCBehaviour>();

        // Looked up by object identity, so an object popped again reuses its node, keeps its first
        // pull_key and is not subscribed twice.
        NPCNode node = all_inited_npc.Find(x => x.obj == NPC);
        if (node == null)
        {
            node = new NPCNode(NPC, key);

            all_inited_npc.Add(node);

            npc.OnDestroy += OnNPCDestroy;
            npc.OnDeath += OnNPCDie;
            npc.OnEat += OnNPCEaten;
            npc.OnGrap += OnNPCGrap;
            npc.OnAbsolve += OnNPCAbsolve;
            node.inited = true;

            if (OnInit != null) OnInit(npc);
        }
        objects_spawned.Add(node);
        // Init runs on every pop, including reused objects.
        npc.Init();
        if (OnSpawn != null) OnSpawn(npc);

        return NPC.transform;
    }

    void ReturnInPull(NPCNode node)
    {
        pull.Return(node.obj, node.pull_key);
        objects_spawned.Remove(node);
    }

    public void overridePullEat()
    {
    }

    void Spawn()
    {
        bool error = false;
        var pos = GetRndSpawnPosition(out error);

        if (error) return;

        var key = GetRndObject();

        // When the random key names the player's active model, this tick spawns nothing and does
        // not retry.
        if (key == playerController.AciveModelBirds.ToString()) return;

        var NPC = pull.Pop(key);
        NPC.transform.position = pos;
        NPCBehaviour npc = NPC.GetComponent<NPCBehaviour>();

        NPCNode node = all_inited_npc.Find(x => x.obj == NPC);
        if (node == null)
        {
            node = new NPCNode(NPC, key);

            all_inited_npc.Add(node);

            npc.OnDestroy += OnNPCDestroy;
            npc.OnDeath += OnNPCDie;
            npc.OnEat += OnNPCEaten;
            npc.OnGrap += OnNPCGrap;
            npc.OnAbsolve += OnNPCAbsolve;
            node.inited = true;

            if (OnInit != null) OnInit(npc);
        }

        objects_spawned.Add(node);

        npc.Init();

        if (OnSpawn != null) OnSpawn(npc);
    }

    public void OnNPCEaten(Food sender)
    {
        // Matched by GameObject; the node is null when the sender is not currently spawned, and
        // then nothing happens.
        NPCNode node = objects_spawned.Find(x => x.obj == sender.gameObject);
        if (node == null) return;

        ReturnInPull(node);

        if (OnEated != null) OnEated(node.NPC);
    }

    void OnNPCDestroy(NPCBehaviour sender)
    {
        NPCNode node = objects_spawned.Find(x => x.NPC == sender);
        if (node == null) return;
        ReturnInPull(node);
    }
    public void OnNPCDie(NPCBehaviour sender)
    {
        if (OnDeath != null) OnDeath(sender);
    }
    public void OnNPCGrap(NPCBehaviour sender)
    {
        if (onGrap != null) onGrap(sender);
    }
    public void OnNPCAbsolve(NPCBehaviour sender)
    {
        if (onDrop != null) onDrop(sender);
    }

    void Clear()
    {
        for (int i = 0; i < objects_spawned.Count; i++) pull.Return(objects_spawned[i].obj, objects_spawned[i].pull_key);
        objects_spawned.Clear();
    }

    Vector3 GetRndSpawnPosition(out bool error)
    {
        error = false;

        Vector2 pos = new Vector2();
        bool valid_1 = false;
        bool valid_2 = false;

        RaycastHit hit = new RaycastHit();

        // One budget covers both loops: every candidate point costs one attempt, whether the ring
        // or the ground check rejects it, so at most 100 points are tried.
        int attempt = 100;

        while (!valid_2)
        {
            while (!valid_1)
            {
                pos = UnityEngine.Random.insideUnitCircle * max_spawn_radius;
                // insideUnitCircle scaled by max_spawn_radius fills the disc; points inside
                // min_spawn_radius are redrawn, leaving a ring.
                valid_1 = pos.x * pos.x + pos.y * pos.y > min_spawn_radius * min_spawn_radius;

                attempt--;
                if (attempt <= 0)
                {
                    error = true;
                    print("Err");
                    return Vector3.zero;
                }
            }

            // The 2D point maps onto world x and z around the player.
            var origin = new Vector3(pos.x, _aux_height, pos.y) + player.position;
            var ray = new Ray(origin, -Vector3.up);

            // The result is ignored; a miss leaves hit.collider null, which AllowedSetOfBots
            // rejects. With length 1500 from 1000 up, the ray reaches 500 below the player.
            Physics.Raycast(ray, out hit, 1500, layer_mask);

            valid_2 = AllowedSetOfBots(hit);
            // Reset so the outer loop draws a fresh point.
            valid_1 = false;
        }
        return hit.point;
    }

    bool AllowedSetOfBots(RaycastHit hit)
    {
        if (hit.collider == null) return false;

        foreach (BotSet botSet in botSetDictionary.Values)
        {
            // The first BotSet whose layer matches the hit becomes currentBotSet.
            if (hit.collider.gameObject.layer == botSet.objectWithAllowedLayer.layer)
            {
                currentBotSet = botSetDictionary[botSet.objectWithAllowedLayer.layer];
                return true;
            }
        }
        return false;
    }

    string GetRndObject()
    {
        return currentBotSet.keys[UnityEngine.Random.Range(0, currentBotSet.keys.Length)];
    }
}

[Serializable]
public class BotSet
{
    /// <summary>
    /// Only this object's layer is read, as the ground layer this set is allowed on.
    /// </summary>
    public GameObject objectWithAllowedLayer;
    public string[] keys;
    public int density;
}
