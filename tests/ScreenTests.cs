/*
 * Tests for the loading screen and the machine-selection screen, each on a reset scene with three
 * levels listed and level 1 as the loaded one. LoadingScreen and Selection build each screen from
 * bare GameObjects assigned to the script's fields. Shown joins the names of active markers in a
 * fixed order, so one string shows which machine is displayed and whether Lock and Price appear.
 * Loads are checked through Application.loadedLevel and loadedLevelName, which record the load in
 * place of a scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    public ScreenTests()
    {
        // Indices 0 to 2; LoadLevel and LoadLevelAsync resolve names and indices from this array.
        Application.levels = new[] { "Loading", "Selection", "Gameplay" };
        Application.loadedLevel = 1;
    }

    static loadingbar LoadingScreen()
    {
        // The Image is the bar whose fillAmount the test reads.
        loadingbar bar = new GameObject("LoadingBar", typeof(RectTransform), typeof(Image)).AddComponent<loadingbar>();
        bar.UseGun = new GameObject("UseGun");
        bar.UpgradeRobot = new GameObject("UpgradeRobot");
        return bar;
    }

    [Fact]
    public void TheLoadingScreenAlternatesItsHintsAndFillsWithTheLoadUntilGameplayIsLoaded()
    {
        loadingbar first = LoadingScreen();
        Seconds(0.125f);
        Assert.True(first.UseGun.activeSelf);
        Assert.False(first.UpgradeRobot.activeSelf);
        // The stored swither value flips with each screen and persists in PlayerPrefs for the
        // second screen.
        Assert.Equal(1, PlayerPrefs.GetInt("swither"));
        Image fill = first.GetComponent<Image>();
        Assert.Equal(0, fill.fillAmount);
        // The async load rises a tenth each frame, so four more frames give 0.4.
        Seconds(0.5f);
        Near(0.4f, fill.fillAmount);
        Assert.Equal(1, Application.loadedLevel);
        // Six more frames complete ten advances; Array.IndexOf gives Gameplay index 2.
        Seconds(0.75f);
        Assert.Equal("Gameplay", Application.loadedLevelName);
        Assert.Equal(2, Application.loadedLevel);

        loadingbar second = LoadingScreen();
        Seconds(0.125f);
        Assert.False(second.UseGun.activeSelf);
        Assert.True(second.UpgradeRobot.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("swither"));
    }

    static excavatorselectionscript Selection(int cash)
    {
        // Cash is stored before the script's first frame reads it.
        PlayerPrefs.SetInt("myCash", cash);
        excavatorselectionscript screen = new GameObject("Selection").AddComponent<excavatorselectionscript>();
        screen.Lock = new GameObject("Lock");
        screen.Price = new GameObject("Price");
        screen.green = new GameObject("green");
        screen.white = new GameObject("white");
        screen.yellow = new GameObject("yellow");
        screen.red = new GameObject("red");
        screen.gray = new GameObject("gray");
        screen.PopUp = new GameObject("PopUp");
        // Zero scale keeps the pop-up hidden until it is tweened up.
        screen.PopUp.transform.localScale = Vector3.zero;
        screen.infoBars = Enumerable.Range(0, 6).Select(i => new GameObject("Bar").AddComponent<Image>()).ToArray();
        screen.prices = new GameObject("Prices").AddComponent<Text>();
        screen.Cash = new GameObject("Cash").AddComponent<Text>();
        return screen;
    }

    static string Shown(excavatorselectionscript screen)
    {
        return string.Join(" ", new[] { screen.green, screen.white, screen.yellow, screen.red, screen.gray, screen.Lock, screen.Price }
            .Where(g => g.activeSelf).Select(g => g.name));
    }

    [Fact]
    public void TheSelectionShowsEachMachineItsStatsAndPriceLocksWhatTheCashCannotPayAndLoadsTheNextLevel()
    {
        // The screen is expected to restore timeScale to 1 and reset robot 3 to machine 1.
        Time.timeScale = 0;
        excavatorselectionscript screen = Selection(1000);
        excavatorselectionscript.robot = 3;
        Seconds(0.125f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("1000", screen.Cash.text);
        Assert.Equal(1, excavatorselectionscript.robot);
        Assert.Equal("green", Shown(screen));
        Assert.Equal(new[] { 0.3f, 0.1f, 0.2f, 0.35f, 0.3f, 0.2f }, screen.infoBars.Select(b => b.fillAmount));
        string[] shown = new string[5];
        string[] prices = new string[5];
        for (int machine = 0; machine < 5; machine++)
        {
            shown[machine] = Shown(screen);
            prices[machine] = screen.prices.text;
            // The fifth press, on the last machine, leaves robot at 5.
            screen.btnRight();
            Seconds(0.125f);
        }
        Assert.Equal(new[] { "green", "white", "yellow", "red Lock Price", "gray Lock Price" }, shown);
        // A blank price means the 1000 cash covers it; machines 4 and 5 cost 2000 and 3000.
        Assert.Equal(new[] { " ", " ", " ", "2000 $", "3000 $" }, prices);
        Assert.Equal(5, excavatorselectionscript.robot);
        Near(0.95f, screen.infoBars[5].fillAmount);
        // Six presses from machine 5 stop at 1.
        for (int i = 0; i < 6; i++) screen.btnLeft();
        Seconds(0.125f);
        Assert.Equal(1, excavatorselectionscript.robot);
        screen.btnRight();
        Seconds(0.125f);
        screen.btnSelect();
        // Selecting an affordable machine loads the level after 1.
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void SelectingALockedMachinePopsUpForOneAndAHalfSecondsWhileBrowsingIsFrozen()
    {
        excavatorselectionscript screen = Selection(299);
        Seconds(0.125f);
        screen.btnRight();
        Seconds(0.125f);
        Assert.Equal("300 $", screen.prices.text);
        // 299 is short of 300, so no load happens.
        screen.btnSelect();
        Assert.Equal(1, Application.loadedLevel);
        Seconds(0.25f);
        Near(0.5f, screen.PopUp.transform.localScale.x);
        Seconds(0.25f);
        // The stub tween keeps the starting z of 0 and reaches x and y of 1 after half a second.
        Near(new Vector3(1, 1, 0), screen.PopUp.transform.localScale);
        screen.btnRight();
        // Browsing is frozen for the pop-up's 1.5 s.
        Seconds(1);
        Assert.Equal(2, excavatorselectionscript.robot);
        screen.btnRight();
        Seconds(0.25f);
        Assert.Equal(3, excavatorselectionscript.robot);
        // The pop-up is shrinking partway; half a second later it is gone.
        Assert.InRange(screen.PopUp.transform.localScale.y, 0.1f, 0.9f);
        Seconds(0.5f);
        Near(Vector3.zero, screen.PopUp.transform.localScale);
    }

    [Fact]
    public void TheBackButtonLoadsThePreviousLevelOnAndroidOnly()
    {
        Selection(0);
        Seconds(0.125f);
        // A key release counts only in its frame; on Linux it changes nothing.
        Engine.KeyUp("escape");
        Seconds(0.125f);
        Assert.Equal(1, Application.loadedLevel);
        Application.platform = RuntimePlatform.Android;
        // Switching to Android alone loads nothing.
        Seconds(0.125f);
        Assert.Equal(1, Application.loadedLevel);
        Engine.KeyUp("escape");
        Seconds(0.125f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal("Loading", Application.loadedLevelName);
    }
}
