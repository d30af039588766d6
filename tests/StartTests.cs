/*
 * Loads the full test scene and checks the starting state: the singleton instances, full health,
 * the first fox mission and its target, the saved ally restored, and the tutorial shown with time
 * paused.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Job01_StartTheGame()
    {
        // Tutorial false means it is not yet done, so the tutorial opens and timeScale is 0.
        StaticData.Tutorial = false;
        PlayerPrefs.SetString("TamedAllies", "1");
        StaticData.ally_info.Init(1, 0);
        Load();

        Assert.Same(scene.main, MainConroller.Instance);
        Assert.Same(scene.pull, MonoPull.Instance);
        Assert.Equal(100, Stats[StatType.health]);
        Assert.Equal("Hunt down 2 foxes", scene.task.task_box.task.text);
        Assert.Equal("Completed: 0/2", scene.task.task_box.progress.text);
        Assert.Same(scene.task.Current_task.point, scene.bots.GetSpawnedObjects().Single(n => n.task_keys[0] == "Fox").transform);
        Assert.True(scene.allies.allies[1].ally);
        Assert.False(scene.allies.allies[0].ally);
        Assert.True(scene.tutorial.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }
}
