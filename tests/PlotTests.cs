/*
 * Drives the first level's plot objects through short timed runs and checks how they react to the
 * saved plot number, the spawner's static enemy counters and where the hero stands. Each test
 * builds its objects with the World helpers and shows them. It then moves time forward with Run or
 * with single 1/60-second frames. Between runs it moves the hero or changes the SaveGame and
 * Leve1_CreateEnemy statics, then asserts on which buttons are active, which objects
 * GameObject.Find still finds and which scene is active. Button, Spawner and Portal build the
 * pieces the tests share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlotTests : World
{
    /// <summary>
    /// Makes a plain object that starts inactive, so activeSelf tells whether the NPC under test
    /// switched it on.
    /// </summary>
    static GameObject Button(string name)
    {
        GameObject button = new GameObject(name);
        button.SetActive(false);
        return button;
    }

    /// <summary>
    /// Builds a 1-by-1 trigger zone centred at x 3, y -1.5, spanning x 2.5 to 3.5 and y -2 to -1;
    /// the spawner's copies are counted by the name kulou(Clone).
    /// </summary>
    static Leve1_CreateEnemy Spawner()
    {
        Leve1_CreateEnemy spawner = Trigger("spawner", 3, -1.5f).AddComponent<Leve1_CreateEnemy>();
        // The assignment inside the call both stores the prefab as the spawner's enemy and gives
        // that prefab its Kulou body, collider and drops.
        KulouOn(spawner.enemy = Prefab("kulou"));
        return Show(spawner);
    }

    [Fact]
    public void TheSpawnerSpawnsSixAndXiaohongLeavesOnceAllAreDead()
    {
        // Ground 60 wide centred at x 0 spans x -30 to 30, so every spawn point from -5 to 20
        // stands on it.
        Ground(0, -2, 60);
        PlayerPlatformerController hero = Hero(0, 0);
        xiaohongNpc xiaohong = Make("xiaohong", -1).AddComponent<xiaohongNpc>();
        xiaohong.sayButton = Button("say");
        Show(xiaohong);
        Spawner();
        // The hero at x 0 is one unit from xiaohong at -1 and outside the spawner's zone, so her
        // button shows and no copy exists yet.
        Run(0.5f);
        Assert.True(xiaohong.sayButton.activeSelf);
        Assert.Equal(0, Count("kulou(Clone)"));

        // A y of -1.49 keeps the hero just above the ground top of -2 and inside the zone's y
        // range of -2 to -1.
        hero.transform.position = new Vector3(3, -1.49f, 0);
        Run(0.1f);
        // Entering the zone spawns six copies at x -5 to 20 in steps of 5, sets enemyNum to 6 and
        // hides xiaohong's button while they remain.
        Assert.Equal(6, Leve1_CreateEnemy.enemyNum);
        Assert.Equal(new float[] { -5, 0, 5, 10, 15, 20 },
            Object.FindObjectsOfType<Transform>().Where(t => t.name == "kulou(Clone)").Select(t => t.position.x).OrderBy(x => x));
        Assert.False(xiaohong.sayButton.activeSelf);
        Run(0.5f);
        // Each copy's AttackCheck must hang from that copy's own transform.
        Assert.All(Object.FindObjectsOfType<Kulou>(), kulou => Assert.Same(kulou.transform, kulou.attackCheck.transform.parent));
        Assert.NotNull(GameObject.Find("xiaohong"));
        // Leaving the zone and walking back in must not start a second wave, so the count stays at
        // 6.
        hero.transform.position = new Vector3(1, -1.49f, 0);
        Run(0.1f);
        hero.transform.position = new Vector3(3, -1.49f, 0);
        Run(0.1f);
        Assert.Equal(6, Count("kulou(Clone)"));

        // Putting the static counter to 0 is how this test marks every enemy dead; xiaohong then
        // removes herself within a tenth of a second.
        Leve1_CreateEnemy.enemyNum = 0;
        Run(0.1f);
        Assert.Null(GameObject.Find("xiaohong"));
    }

    [Fact]
    public void XiaohongIsGoneOnceThePlotMovesOn()
    {
        // With plot 1 saved before she appears, xiaohong removes herself during the first tenth of
        // a second.
        SaveGame.SetPlot(1);
        Hero(0, 0);
        xiaohongNpc xiaohong = Make("xiaohong").AddComponent<xiaohongNpc>();
        xiaohong.sayButton = Button("say");
        Show(xiaohong);
        Run(0.1f);
        Assert.Null(GameObject.Find("xiaohong"));
    }

    [Fact]
    public void TheChiefsButtonsFollowThePlotAndTheEnemies()
    {
        PlayerPlatformerController hero = Hero(0, 0);
        CunzhangNpc chief = Make("cunzhang", 1).AddComponent<CunzhangNpc>();
        // The array holds the buttons in order 1 to 4, so Shown can report the visible ones as a
        // string of their names.
        GameObject[] say = { chief.sayButton1 = Button("1"), chief.sayButton2 = Button("2"), chief.sayButton3 = Button("3"), chief.sayButton4 = Button("4") };
        Show(chief);
        // Shown runs one frame before reading, so the chief has a chance to update its buttons; an
        // empty string means none is active.
        string Shown()
        {
            Engine.Frame(1f / 60);
            return string.Concat(say.Where(b => b.activeSelf).Select(b => b.name));
        }
        // The chief's cases in order: plot 0 with no enemies shows 3, enemies present with six
        // alive shows 2, all dead shows 1, plot 1 shows 4, plot 2 shows 1 again, and with the hero
        // at x -5, six units from the chief at 1, none shows.
        Assert.Equal("3", Shown());
        Leve1_CreateEnemy.isHaveEnemy = true;
        Leve1_CreateEnemy.enemyNum = 6;
        Assert.Equal("2", Shown());
        Leve1_CreateEnemy.enemyNum = 0;
        Assert.Equal("1", Shown());
        SaveGame.SetPlot(1);
        Assert.Equal("4", Shown());
        SaveGame.SetPlot(2);
        Assert.Equal("1", Shown());
        hero.transform.position = new Vector3(-5, 0, 0);
        Assert.Equal("", Shown());
    }

    [Fact]
    public void TheOldMansButtonFollowsThePlot()
    {
        PlayerPlatformerController hero = Hero(0, 0);
        OldManNpc oldMan = Make("oldMan", -1).AddComponent<OldManNpc>();
        oldMan.sayButton1 = Button("1");
        oldMan.sayButton2 = Button("2");
        Show(oldMan);
        // The old man at -1 is one unit from the hero: plot 0 shows button 1, plot 2 swaps to
        // button 2, and moving the hero to x 5 hides both.
        Engine.Frame(1f / 60);
        Assert.True(oldMan.sayButton1.activeSelf && !oldMan.sayButton2.activeSelf);
        SaveGame.SetPlot(2);
        Engine.Frame(1f / 60);
        Assert.True(!oldMan.sayButton1.activeSelf && oldMan.sayButton2.activeSelf);
        hero.transform.position = new Vector3(5, 0, 0);
        Engine.Frame(1f / 60);
        Assert.False(oldMan.sayButton1.activeSelf || oldMan.sayButton2.activeSelf);
    }

    [Fact]
    public void APoltGoesOnceThePlotPassesItOrWithIsDoubleOnceTheBossesAreDead()
    {
        // At plot 1 with one dead boss both objects stay. At plot 2 with two dead bosses both go:
        // plot has been passed, and boss, with isDouble set, goes on its boss count of 2 even
        // though the plot is still below its plotNum of 5.
        Polt plot = Make("plot").AddComponent<Polt>();
        plot.plotNum = 1;
        Show(plot);
        Polt boss = Make("boss").AddComponent<Polt>();
        boss.plotNum = 5;
        boss.bossNum = 2;
        boss.isDouble = true;
        Show(boss);
        SaveGame.SetPlot(1);
        SaveGame.SetDieBoss(1);
        Run(0.1f);
        Assert.NotNull(GameObject.Find("plot"));
        Assert.NotNull(GameObject.Find("boss"));
        SaveGame.SetPlot(2);
        SaveGame.SetDieBoss(2);
        Run(0.1f);
        Assert.Null(GameObject.Find("plot"));
        Assert.Null(GameObject.Find("boss"));
    }

    /// <summary>
    /// Builds a door at x that leads to Level2 with arrival point 50, -3; flip sets which way the
    /// hero must face, and the two transition objects get animators whose state flags the tests
    /// watch.
    /// </summary>
    static GoToNewLevel Portal(float x, bool flip)
    {
        GameObject door = Trigger("portal", x, -1.5f);
        door.AddComponent<SpriteRenderer>();
        GoToNewLevel portal = door.AddComponent<GoToNewLevel>();
        portal.levelName = "Level2";
        portal.x = 50;
        portal.y = -3;
        portal.Flip = flip;
        portal.animator1 = Animated(new GameObject("transition1"));
        portal.animator2 = Animated(new GameObject("transition2"));
        return Show(portal);
    }

    [Fact]
    public void ThePortalLoadsTheNextLevelWithTheHeroAtItsPoint()
    {
        SaveGame.SetPlot(1);
        Ground(0, -2, 40);
        Hero(0, 0);
        GoToNewLevel portal = Portal(3, false);
        PlayerPlatformerController arrived = null;
        // The loaded scene gets the ground and hero that Level2 would hold; Hero with no place
        // reads Data.heroX and heroY, so where the hero ends up shows what the portal wrote there.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Ground(50, -3.5f, 10);
            arrived = Hero();
        };
        Run(0.5f);
        Input.SetAxis("Horizontal", 1);
        // Walks right until animator1's state flag rises, capped at three seconds of game time so
        // a portal that never fires fails the asserts instead of looping.
        while (!portal.animator1.GetBool("state") && Time.time < 3)
        {
            Engine.Frame(1f / 60);
        }
        Input.SetAxis("Horizontal", 0);
        Assert.True(portal.animator2.GetBool("state"));
        // The scene changes between 0.9 and 1.1 seconds after the transition starts, and
        // Data.levelNum follows the new scene's name.
        Run(0.9f);
        Assert.Equal("", Scene);
        Run(0.2f);
        Assert.Equal("Level2", Scene);
        Assert.Equal("Level2", Data.levelNum);
        Run(0.5f);
        // The arriving hero stands at the portal's x of 50 and within one decimal place of its y
        // of -3.
        Assert.Equal(50, arrived.transform.position.x);
        Assert.Equal(-3, arrived.transform.position.y, 1);
    }

    [Fact]
    public void ThePortalHidesWhilePlotIsZeroAndWantsTheHeroFacingThroughIt()
    {
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(3, 0);
        GoToNewLevel hidden = Portal(3, false);
        Run(0.1f);
        // At plot 0 the portal turns its own object off, even with the hero standing inside it.
        Assert.False(hidden.gameObject.activeSelf);

        SaveGame.SetPlot(1);
        // With flip set and Data.direction at 1 the transition does not start; once direction is
        // -1 it does, so a flipped portal needs the hero facing the other way.
        GoToNewLevel flipped = Portal(3, true);
        Run(0.5f);
        Assert.False(flipped.animator1.GetBool("state"));
        Data.direction = -1;
        Run(0.1f);
        Assert.True(flipped.animator1.GetBool("state"));
    }
}
