/*
 * Checks the logo's timer and the launcher's start actions by running time forward and reading the
 * active scene, Data, and what SaveGame and PlayerPrefs hold afterwards. Title builds a launcher
 * whose continue text and two transition animators it sets itself.
 */
using UnityEngine;
using Xunit;

public class TitleTests : World
{
    [Fact]
    public void LogoLoadsTheLauncherAfterTwoAndAHalfSeconds()
    {
        Show(Make("Logo").AddComponent<Logo>());
        // At 2.4 seconds the scene is still empty and by 2.6 seconds it is Launcher, so the switch
        // falls between the two.
        Run(2.4f);
        Assert.Equal("", Scene);
        Run(0.2f);
        Assert.Equal("Launcher", Scene);
    }

    static Launcher Title()
    {
        Launcher launcher = Make("Launcher").AddComponent<Launcher>();
        launcher.text1 = new GameObject("continue");
        launcher.animator1 = Animated(new GameObject("transition1"));
        launcher.animator2 = Animated(new GameObject("transition2"));
        return Show(launcher);
    }

    [Fact]
    public void NewGameResetsTheSaveAndLoadsLevel1AfterTheTransition()
    {
        // Old plot, boss count, x and money are set first to show what a new game clears: plot,
        // boss count and x return to 0, while money 7 is kept and saved.
        SaveGame.SetPlot(3);
        SaveGame.SetDieBoss(2);
        PlayerPrefs.SetFloat("x", 40);
        Data.money = 7;
        Launcher launcher = Title();
        Run(0.1f);

        launcher.StartNewGame();
        Assert.True(launcher.animator1.GetBool("state"));
        Assert.True(launcher.animator2.GetBool("state"));
        // The load waits for the transition and lands between 0.9 and 1.1 seconds.
        Run(0.9f);
        Assert.Equal("", Scene);
        Run(0.2f);

        Assert.Equal("Level1", Scene);
        Assert.Equal("Level1", Data.levelNum);
        Assert.Equal("Level1", SaveGame.GetHeroData().level);
        Assert.Equal(0, SaveGame.GetPlot());
        Assert.Equal(0, SaveGame.GetDieBoss());
        Assert.Equal(0, PlayerPrefs.GetFloat("x"));
        Assert.Equal(7, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void ContinueTextShowsOnlyWithASavedPlot()
    {
        Launcher fresh = Title();
        Run(0.1f);
        // With no plot saved the continue text is hidden; once SetPlot(1) has run, a new launcher
        // shows it.
        Assert.False(fresh.text1.activeSelf);

        SaveGame.SetPlot(1);
        Launcher saved = Title();
        Run(0.1f);
        Assert.True(saved.text1.activeSelf);
    }

    [Fact]
    public void StartGameLoadsLevelNumAndOldGameTheSavedLevelWithItsData()
    {
        PlayerPrefs.SetString("level", "Level2");
        PlayerPrefs.SetInt("money", 120);
        PlayerPrefs.SetInt("bleed", 3);
        PlayerPrefs.SetInt("bagEquipNum", 1);
        PlayerPrefs.SetString("bagEquip0", JsonUtility.ToJson(new Equip { id = 2, position = 0 }));
        Data.levelNum = "Level3";
        // StartGame loads Data.levelNum within a tenth of a second, while StartOldGame loads the
        // level saved in PlayerPrefs, along with its money, bleed and bag items.
        Title().StartGame();
        Run(0.1f);
        Assert.Equal("Level3", Scene);

        Launcher launcher = Title();
        launcher.StartOldGame();
        Run(1.1f);

        Assert.Equal("Level2", Scene);
        Assert.Equal(120, Data.money);
        Assert.Equal(3, Data.bleed);
        Assert.True(Data.HaveBagEquip(2));
    }
}
