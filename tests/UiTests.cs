/*
 * Exercises the game's interface flows: tutorial steps, bird choice, the rewarded ad, the rate-us
 * window, cross-promotion banners, store links, pooled sounds, popups and the test panel. Some
 * tests load the full scene, while others build only the needed components inside Host.LoadScene
 * and wire button listeners by hand. Checks read UI text, object activity, Time.timeScale,
 * PlayerPrefs and the last URL handed to Application.
 */
using System.IO;
using System.Linq;
using AppAdvisory.VSRATE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
    [Fact]
    public void Job20_Tutorial()
    {
        StaticData.Tutorial = false;
        Load();
        Assert.Equal(0, Time.timeScale);
        GameObject hint = MainConroller.Instance.MCR.stick_hint;
        // The first click shows the stick hint and the second hides it.
        Host.Click(scene.clicker);
        Assert.True(hint.activeSelf);
        Host.Click(scene.clicker);
        Assert.False(hint.activeSelf);
        // Click is repeated while it reports success, stepping through messages until the tutorial
        // stops on one it does not advance.
        while (Host.Click(scene.clicker)) { }
        Assert.Equal("Hit the bird icon to access main menu", scene.tutorial.message.text);
        // During this step the menu button is moved under the tutorial overlay, and clicking it
        // puts the button back under the HUD.
        Assert.Same(scene.tutorial.transform, scene.menuButton.transform.parent);
        Host.Click(scene.menuButton);
        Assert.Same(scene.hud, scene.menuButton.transform.parent);
        while (Host.Click(scene.clicker)) { }
        // The last step needs the upgrades button; after it the tutorial closes, time resumes and
        // Tutorial is saved as 1.
        Host.Click(scene.upgradesButton);
        Host.Click(scene.clicker);
        Assert.False(scene.tutorial.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
    }

    [Fact]
    public void Job21_BirdChoice()
    {
        Load();
        Host.Click(scene.menuButton);
        // Choosing the raven sets PlayerModel and shows only the third of four mission blocks.
        Host.Click(GameObject.Find("BirdRaven").GetComponent<Button>());
        Assert.Equal(EnumNameModelBirds.Raven, StaticData.PlayerModel);
        Assert.Equal(new[] { false, false, true, false }, scene.menu.MissionBlock.Select(b => b.activeSelf));

        // Mission 0 uses the chosen raven as the only active model, while mission 2 is expected to
        // use the eagle regardless of the choice.
        scene.task.SetTask(0);
        Assert.True(Player.modelBirds.Single(m => m.NameModelBirds == EnumNameModelBirds.Raven).Model.activeSelf);
        Assert.Single(Player.modelBirds, m => m.Model.activeSelf);
        scene.task.SetTask(2);
        Assert.True(Player.transform.Find("ModelEagle").gameObject.activeSelf);
        Assert.False(Player.transform.Find("ModelRaven").gameObject.activeSelf);
    }

    [Fact]
    public void Job22_RewardedAd()
    {
        Load();
        Host.Click(scene.menuButton);
        // One frame lets the earn button become interactable.
        Host.Run(Host.frameTime);
        Button earn = scene.earn.GetComponent<Button>();
        Assert.True(earn.interactable);
        // The reward adds 100 gold, shown in the upgrades label and saved; showing the ad again
        // directly must leave gold at 100.
        Host.Click(earn);
        Assert.Equal(100, StaticData.GoldCurrent);
        Assert.Equal("100", scene.upgrades.goldGUIText.text);
        Assert.Equal(100, PlayerPrefs.GetInt("GoldCurrent"));
        Heyzap.HZIncentivizedAd.Show();
        Assert.Equal(100, StaticData.GoldCurrent);
    }

    [Fact]
    public void Job23_RateUs()
    {
        StarsManager stars = null;
        Button show = null, rate = null, mail = null, close = null;
        // Only the rate-us parts are built: each button gets its handler as a persistent listener,
        // and five star images sit under StarsManager.
        Host.LoadScene(() =>
        {
            show = GameScene.NewButton("Show", null);
            ButtonShowRatingWindows toggle = show.gameObject.AddComponent<ButtonShowRatingWindows>();
            toggle.text = GameScene.New<Text>("Label", show.transform);
            show.onClick.AddPersistentListener(toggle.OnClicked);
            rate = GameScene.NewButton("Rate", null);
            rate.onClick.AddPersistentListener(rate.gameObject.AddComponent<ButtonRateUs>().OnClikedRateUs);
            mail = GameScene.NewButton("Mail", null);
            mail.onClick.AddPersistentListener(mail.gameObject.AddComponent<ButtonSendEmail>().OnClikedSendEmail);
            close = GameScene.NewButton("Close", null);
            close.onClick.AddPersistentListener(close.gameObject.AddComponent<ButtonClose>().OnClickedClose);
            stars = GameScene.New<StarsManager>("Stars");
            stars.stars = Enumerable.Range(0, 5).Select(i => GameScene.New<Image>("Star" + i, stars.transform).gameObject).ToArray();
        });
        // After one frame the toggle label is set and every star is transparent; clicking the
        // toggle switches the label to the hide text.
        Host.Run(Host.frameTime);
        Assert.Equal("Show Rating Windows", show.GetComponentInChildren<Text>().text);
        Assert.All(stars.stars, s => Assert.Equal(0, s.GetComponent<Image>().color.a));
        Host.Click(show);
        Host.Run(Host.frameTime);
        Assert.Equal("Hide Rating Windows", show.GetComponentInChildren<Text>().text);

        int rated = -1;
        // The static rating event is unsubscribed right after use so the handler does not outlive
        // this test.
        StarsManager.OnNewratingEventHandler onRating = i => rated = i;
        StarsManager.onNewratingEvent += onRating;
        stars.OnClicked(2);
        StarsManager.onNewratingEvent -= onRating;
        Assert.Equal(2, rated);
        // Rating index 2 fills stars 0 to 2, three in all, and leaves the last two at alpha 0.
        Assert.Equal(new float[] { 1, 1, 1, 0, 0 }, stars.stars.Select(s => s.GetComponent<Image>().color.a));

        // Rate opens the store page for the bundle and mail opens a mail link; close must hide the
        // window that the show button reopened.
        Host.Click(rate);
        Assert.Equal("market://details?id=com.example.birdlife", Application.openedURL);
        Host.Click(mail);
        Assert.StartsWith("mailto:support@example.com", Application.openedURL);
        Host.Click(show);
        Host.Click(close);
        Assert.False(RateUsManager.RateUsIsVisible());
        // IsRaycastLocationValid returning false means this graphic is never a raycast hit.
        Assert.False(new GameObject("Glass").AddComponent<GraphicIgnoreRaycast>().IsRaycastLocationValid(Vector2.zero, null));
    }

    [Fact]
    public void Job24_CrossPromotion()
    {
        // A temporary folder holds both the banner image and the list file.
        string folder = Directory.CreateTempSubdirectory().FullName;
        var png = new byte[24];
        new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32 }.CopyTo(png, 0);
        File.WriteAllBytes(Path.Combine(folder, "other.png"), png);
        // The list's file name must match the URL template below once its two placeholders are
        // filled; the second entry is this app and is removed.
        File.WriteAllText(Path.Combine(folder, "example_android.txt"),
            "file://" + folder + "/other.png;com.other.game\r\nfile://" + folder + "/other.png,com.example.birdlife,42\r\n");
        Canvas canvas = null;
        Button button = null;
        Host.LoadScene(() =>
        {
            canvas = GameScene.New<Canvas>("Promo");
            canvas.enabled = false;
            button = GameScene.NewButton("Banner", null);
            button.transform.SetParent(canvas.transform);
            CrossPromoBanner banner = button.gameObject.AddComponent<CrossPromoBanner>();
            banner.uiBannerImg = button.GetComponent<Image>();
            // showOnStart enables the hidden canvas once loading finishes; clicking then opens the
            // remaining game's store page and hides the canvas again.
            banner.showOnStart = true;
            banner.removeThisApp = true;
            banner.bannerServerURL = "file://" + folder + "/{0}_{1}.txt";
            button.onClick.AddPersistentListener(banner.BtnBanner);
        });
        Host.Run(0.3f);
        Assert.True(canvas.enabled);
        Assert.Equal(64, button.GetComponent<Image>().sprite.rect.width);
        Host.Click(button);
        Assert.Equal("market://details?id=com.other.game", Application.openedURL);
        Assert.False(canvas.enabled);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void Job25_StoreLinks()
    {
        URLButton links = null;
        URLsManager manager = null;
        Host.LoadScene(() =>
        {
            links = GameScene.New<URLButton>("Links");
            manager = GameScene.New<URLsManager>("URLs");
            manager.gameURL = "market://details?id=com.example.birdlife";
        });
        // In the first scene the free-games search ends with an empty publisher, and RateUs opens
        // the gameURL set on the manager.
        links.FreeGamesBtn();
        Assert.Equal("market://search?q=pub:", Application.openedURL);
        links.RateUs();
        Assert.Equal("market://details?id=com.example.birdlife", Application.openedURL);

        // The identifier is changed only while the second scene loads, yet the later search link
        // carries a publisher, so that value is taken at load.
        Application.bundleIdentifier = "com.games3dhere.birds";
        URLsManager second = null;
        Host.LoadScene(() =>
        {
            links = GameScene.New<URLButton>("Links");
            second = GameScene.New<URLsManager>("URLs");
        });
        Application.bundleIdentifier = "com.example.birdlife";
        links.FreeGamesBtn();
        Assert.Equal("market://search?q=pub:Sample+Studio+Five", Application.openedURL);
        // After a frame the second URLsManager is gone and the static instance still opens the
        // first manager's gameURL; == null is used because a destroyed Unity object compares equal
        // to null while the C# reference stays set.
        Host.Run(Host.frameTime);
        Assert.True(second == null, "a second manager gives way to the first");
        URLsManager.instance.OpenGameURL();
        Assert.Equal("market://details?id=com.example.birdlife", Application.openedURL);
    }

    [Fact]
    public void Job32_Sound()
    {
        Load();
        // The sounder is expected to own five AudioSource children; fireball plays at the
        // requested volume 0.5 and has finished after 0.2 seconds.
        Assert.Equal(5, Sounder.Instance.transform.childCount);
        Sounder.Instance.Play("fireball", 0.5f);
        Assert.True(Sounder.Instance.IsPlaying("fireball"));
        AudioSource source = Sounder.Instance.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying);
        Assert.Equal(0.5f, source.volume);
        Host.Run(0.2f);
        Assert.False(Sounder.Instance.IsPlaying("fireball"));
        // With five sources, five eat sounds and then the button's BtnDown sound, only four
        // sources are expected to still hold the eat clip.
        for (int i = 0; i < 5; i++) Sounder.Instance.Play("eat");
        Host.Click(scene.menuButton);
        Assert.True(Sounder.Instance.IsPlaying("BtnDown"));
        Assert.Equal(4, Sounder.Instance.GetComponentsInChildren<AudioSource>().Count(s => s.clip.name == "eat"));
    }

    [Fact]
    public void Job33_PopUps()
    {
        Load();
        PopupInfo popup = scene.task.popup;
        // The popup is expected to be about half faded at 3.5 seconds and hidden by 4.1.
        popup.Show("Hello");
        Assert.Equal("Hello", popup.label.text);
        Host.Run(3.5f);
        Assert.InRange(popup.label.color.a, 0.4f, 0.6f);
        Host.Run(0.6f);
        Assert.False(popup.gameObject.activeSelf);

        // HideProgress clears only the progress line, and the task text stays.
        scene.task.task_box.HideProgress();
        Assert.Equal("", scene.task.task_box.progress.text);
        Assert.Equal("Hunt down 2 foxes", scene.task.task_box.task.text);
        Player.damage_popup.Show();
        Assert.True(Player.damage_popup.gameObject.activeSelf);
        // AE_Hide is sent as an animation event would be, and it must hide the damage popup.
        Player.damage_popup.SendMessage("AE_Hide");
        Assert.False(Player.damage_popup.gameObject.activeSelf);
    }

    [Fact]
    public void Job35_TestPanel()
    {
        Load();
        TestUI panel = new GameObject("TestUI").AddComponent<TestUI>();
        // GetLvl is expected to save level 2; GetGold then gives 1000 gold, which raises the level
        // to 7.
        panel.GetLvl();
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        panel.GetGold();
        Assert.Equal(1000, StaticData.GoldCurrent);
        Assert.Equal(7, StaticData.PlayerLevel);
        // RefreshPlayer restores health from 10 to the full 100.
        Stats[StatType.health] = 10;
        panel.RefreshPlayer();
        Assert.Equal(100, Stats[StatType.health]);
        panel.Win();
        Assert.True(MainConroller.Instance.win_screen.gameObject.activeSelf);
        // ClearData resets gold and returns to the main menu with time paused.
        panel.ClearData();
        Assert.Equal(0, StaticData.GoldCurrent);
        Assert.True(scene.menu.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }
}
