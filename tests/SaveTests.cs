/*
 * Checks the save stone, the death dialog's three ways to revive and the reload of an old save.
 * The tests set Data, BagData, PlayerPrefs and Advertisement directly, then read back what the
 * components changed. Stone and Dialog build the scene pieces. Dead kills the hero by starting it
 * with zero bleed and returns it with its dialog after one second. Each test starts from the World
 * constructor's cleared statics and empty PlayerPrefs, so the only saved data a call sees is what
 * the test wrote first.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class SaveTests : World
{
    /// <summary>
    /// The stone sits in a trigger at x 3, y -1.5; its text and button are created active, so any
    /// hiding the tests see is done by the stone.
    /// </summary>
    static SaveGameStone Stone()
    {
        SaveGameStone stone = Trigger("stone", 3, -1.5f).AddComponent<SaveGameStone>();
        stone.text = new GameObject("saved").AddComponent<Text>();
        stone.SaveGameButton = new GameObject("save").AddComponent<Button>();
        return Show(stone);
    }

    [Fact]
    public void TheStoneSavesEverythingAndGetHeroDataGivesItBack()
    {
        Sprite pen = Resources.Load<Sprite>("equip_pen");
        // Wearing the pen at position 0 is what makes the stone offer its button, as the second
        // test shows by leaving it out.
        BagData.AddBodyEquip(new Equip { id = 0, name = "铅笔", position = 0, state = 1, sprite = pen });
        BagData.AddBagEquip(new Equip { id = 1, position = 2 });
        Ground(0, -2, 40);
        SaveGameStone stone = Stone();
        PlayerPlatformerController hero = Hero(0, 0);
        Run(0.5f);
        Assert.False(stone.SaveGameButton.gameObject.activeSelf);
        hero.transform.position = new Vector3(3, -1.49f, 0);
        Run(0.1f);
        Assert.True(stone.SaveGameButton.gameObject.activeSelf);
        // A solid rock dropped into the zone must not hide the button while the hero is still
        // there.
        GameObject rock = Make("rock", 3, -1.5f);
        Body(rock);
        Box(rock, 0.2f, 0.2f);
        Show(rock);
        Run(0.1f);
        Assert.True(stone.SaveGameButton.gameObject.activeSelf);

        Data.levelNum = "Level2";
        Data.money = 12;
        Data.gemstone = 3;
        Data.bleed = 4;
        Data.magic = 40;
        Data.dieBoss = 1;
        // After SetSaveGame the text is still visible at 2.5 seconds with alpha near 0.5, and it
        // is gone by 5.1 seconds.
        stone.SetSaveGame();
        Run(2.5f);
        Assert.True(stone.text.gameObject.activeSelf);
        Assert.Equal(0.5f, stone.text.color.a, 1);
        Run(2.6f);
        Assert.False(stone.text.gameObject.activeSelf);
        hero.transform.position = new Vector3(-3, -1.49f, 0);
        Run(0.1f);
        Assert.False(stone.SaveGameButton.gameObject.activeSelf);
        // The stone's SetPlot stores the value that SaveGame.GetPlot later returns.
        stone.SetPlot(2);

        // Clearing the level, money, gems, magic, boss count and both equipment lists shows that
        // GetHeroData refills them from the save and not from leftovers; bleed is still 4 and must
        // stay 4.
        Data.levelNum = null;
        Data.money = Data.gemstone = Data.magic = Data.dieBoss = 0;
        BagData.bagEquips.Clear();
        BagData.bodyEquips.Clear();
        HeroData saved = SaveGame.GetHeroData();
        // The saved x is the hero's 3 at save time, and GetHeroData also writes the saved y back
        // into Data.heroY.
        Assert.Equal(3, saved.x, 1);
        Assert.Equal(-1.49f, Data.heroY, 1);
        Assert.Equal(("Level2", 12, 3, 4, 40, 1), (Data.levelNum, Data.money, Data.gemstone, Data.bleed, Data.magic, Data.dieBoss));
        Equip worn = Assert.Single(BagData.bodyEquips);
        Assert.Equal((0, "铅笔", 0, 1), (worn.id, worn.name, worn.position, worn.state));
        // The worn item's sprite must be the very asset loaded from equip_pen.
        Assert.Same(pen, worn.sprite);
        Assert.Equal(2, Assert.Single(BagData.bagEquips).position);
        Assert.Equal(2, SaveGame.GetPlot());
    }

    [Fact]
    public void WithoutThePenTheSaveButtonStaysHidden()
    {
        Ground(0, -2, 40);
        SaveGameStone stone = Stone();
        Hero(3, 0);
        Run(0.5f);
        Assert.False(stone.SaveGameButton.gameObject.activeSelf);
    }

    static DieDialog Dialog(PlayerPlatformerController hero)
    {
        DieDialog dialog = Make("dieDialog").AddComponent<DieDialog>();
        dialog.die_dialog_animator = Animated(new GameObject("dialog"));
        dialog.animator1 = Animated(new GameObject("transition1"));
        dialog.animator2 = Animated(new GameObject("transition2"));
        dialog.text = new GameObject("text").AddComponent<Text>();
        dialog.bg_canvas = new GameObject("bg");
        dialog.player = hero;
        return Show(dialog);
    }

    /// <summary>
    /// Zero bleed at start makes the hero die within the one-second run; the dialog holds the hero
    /// so its revive calls act on it.
    /// </summary>
    static (PlayerPlatformerController, DieDialog) Dead()
    {
        Data.bleed = 0;
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        DieDialog dialog = Dialog(hero);
        Run(1);
        Assert.True(hero.isDied);
        return (hero, dialog);
    }

    [Fact]
    public void HundredCoinsReviveTheHeroWithTwoSecondsOfInvincibility()
    {
        // 150 coins leave 50 after the 100-coin revive. The 4-by-2 enemy zone around the hero then
        // tests the grace period: bleed is still 5 at 1.5 seconds and drops to 4 once the two
        // seconds are over.
        Data.money = 150;
        (PlayerPlatformerController hero, DieDialog dialog) = Dead();
        Show(Trigger("Enemy", 0, -1.5f, 4, 2));
        dialog.StartGame();
        Assert.Equal(50, Data.money);
        Assert.False(hero.isDied);
        Assert.True(IsIn(hero, "stand"));
        Assert.True(IsIn(dialog.die_dialog_animator, "die_dialog_out"));
        Run(1.5f);
        Assert.Equal(5, Data.bleed);
        Run(1);
        Assert.Equal(4, Data.bleed);

        // At 99 coins the revive is refused, the money is unchanged and the text shows the
        // shortage message.
        Data.money = 99;
        dialog.StartGame();
        Assert.Equal(99, Data.money);
        Assert.Equal("金币不足\n请选择其他方式复活", dialog.text.text);
    }

    [Fact]
    public void AFinishedAdRevivesASkippedOneDoesNot()
    {
        (PlayerPlatformerController hero, DieDialog dialog) = Dead();
        // viewerEnds sets the result the next ad reports; a skipped ad leaves the hero dead, and a
        // finished one revives it with bleed back at 5.
        Advertisement.viewerEnds = ShowResult.Skipped;
        dialog.ShowAd();
        Assert.True(hero.isDied);
        Advertisement.viewerEnds = ShowResult.Finished;
        dialog.ShowAd();
        Assert.False(hero.isDied);
        Assert.Equal(5, Data.bleed);
    }

    [Fact]
    public void WithNoAdReadyTheDialogSaysSo()
    {
        // After this Initialize call the dialog finds no ad to play, so the hero stays dead and
        // only the text changes.
        Advertisement.Initialize("YOUR_GAME_ID", false);
        (PlayerPlatformerController hero, DieDialog dialog) = Dead();
        dialog.ShowAd();
        Assert.True(hero.isDied);
        Assert.Equal("暂时没有视频\n请选择其他方式复活", dialog.text.text);
    }

    [Fact]
    public void OldGameReloadsTheSavedLevelWithItsMoneyGemsAndEquipment()
    {
        // The level, money, gems, bleed and one body item are written to PlayerPrefs under the
        // keys StartOldGame reads.
        PlayerPrefs.SetString("level", "Level2");
        PlayerPrefs.SetInt("money", 80);
        PlayerPrefs.SetInt("gemstone", 2);
        PlayerPrefs.SetInt("bleed", 1);
        PlayerPrefs.SetInt("bodyEquipNum", 1);
        PlayerPrefs.SetString("bodyEquip0", JsonUtility.ToJson(new Equip { id = 3 }));
        (PlayerPlatformerController hero, DieDialog dialog) = Dead();
        // The current money of 500 and worn item 2 must both be replaced by the save; bleed comes
        // back as 5, not the saved 1.
        Data.money = 500;
        Wear(2);
        dialog.StartOldGame();
        Assert.True(dialog.animator1.GetBool("state"));
        Run(0.9f);
        Assert.Equal("", Scene);
        Run(0.2f);
        Assert.Equal("Level2", Scene);
        Assert.Equal((80, 2, 5), (Data.money, Data.gemstone, Data.bleed));
        Assert.True(Data.HaveEquip(3));
        Assert.False(Data.HaveEquip(2));
    }
}
