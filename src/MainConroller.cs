/*
 * Runs the game scene's life. Awake sets Instance and loads the saved data; Start initialises the
 * pool, player, spawner, tasks and allies in that order, starts the saved mission and shows the
 * tutorial if it is unfinished. A finished mission pays its reward, shows the win screen and saves
 * the next level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first class of the game scene: loads the saved data and sets the game going.
/// </summary>
public class MainConroller : MonoBehaviour
{
    public static MainConroller Instance;

    public PlayerController player;
    public TaskController task_controller;
    public BotController spawn_controller;
    public MonoPull pull;
    public AllyController ally_controller;
    public TutorialController tutorial;
    public MenuController menu;
    public MobileControlRig MCR;
    public PopupInfo popup;
    public GameObject lose_screen;
    public WinScreen win_screen;

    void Awake()
    {
        Instance = this;
        StaticData.Init();
    }

    void Start()
    {
        pull.Init();
        player.Init();
        spawn_controller.Init();
        task_controller.Init();
        // Subscribed before SetTask starts the mission.
        task_controller.OnComplete += MissionComplete;
        task_controller.SetTask(StaticData.MissionLevel);
        ally_controller.Init();

        if (!StaticData.Tutorial)
        {
            tutorial.Show();
        }
    }

    void MissionComplete()
    {
        int reward = task_controller.Current_task.reward;
        StaticData.AddGold(reward);
        win_screen.Show(reward);

        // Clamped to the last task index: with 7 tasks, finishing level 6 keeps MissionLevel at 6.
        StaticData.MissionLevel = Mathf.Min(StaticData.MissionLevel + 1, task_controller.tasks.Count - 1);
        if (StaticData.MissionLevel > StaticData.HigestLevel)
        {
            StaticData.HigestLevel = StaticData.MissionLevel;
        }
        StaticData.Save();
    }

    /// <summary>Resumes time and loads the game scene again, on the mission of MissionLevel.</summary>
    public void Reload()
    {
        Play();
        SceneManager.LoadScene(0);
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void Play()
    {
        Time.timeScale = 1;
    }

    public void Menu()
    {
        Pause();
        menu.gameObject.SetActive(true);
    }
}
