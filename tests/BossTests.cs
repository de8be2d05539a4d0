/*
 * Drives the two bosses and the region music through short simulated scenes. Each test builds
 * ground, a hero and a boss from the shared World helpers, advances time with Run or single
 * Engine.Frame steps, then checks blood, animator states, enabled boxes and what was written to
 * Data and PlayerPrefs. Spider and Skeleton assemble a whole boss, so each test only adjusts what
 * it probes. The death tests depend on stored state: a kill records the boss index in Data.dieBoss
 * and its x in PlayerPrefs, and the spider test then builds a fresh boss after SaveGame.SetDieBoss
 * to see it load already dead at the saved place.
 */
using Anima2D;
using UnityEngine;
using Xunit;

public class BossTests : World
{
    /// <summary>
    /// Builds a SpiderBoss with MovingDistance 0, three 0.5 by 0.5 boxes on child objects that the
    /// death test expects to be disabled, and a head sensor half a unit to its left.
    /// </summary>
    static SpiderBoss Spider(float x, int blood)
    {
        SpiderBoss boss = Foe<SpiderBoss>(x, -1.5f, blood);
        boss.gameObject.name = "spiderBoss";
        boss.WalkSpeed = 1;
        boss.MovingDistance = 0;
        boss.leg1 = Box(Child(boss.gameObject, "leg1"), 0.5f, 0.5f, true);
        boss.leg2 = Box(Child(boss.gameObject, "leg2"), 0.5f, 0.5f, true);
        boss.body = Box(Child(boss.gameObject, "body"), 0.5f, 0.5f, true);
        GameObject head = Child(boss.gameObject, "head", -0.5f, 0);
        Box(head, 0.2f, 0.2f, true);
        boss.enemyHead = head.AddComponent<EnemyHead>();
        // Clones of this prefab are counted by the name "baby(Clone)" in the retreat test.
        boss.spiderBossBaby = Prefab("baby");
        return Show(boss);
    }

    [Fact]
    public void SpiderBossRetreatsAtBlood16AndSpawnsNineBabies()
    {
        Ground(0, -2, 60);
        PlayerPlatformerController hero = Hero(0, 0);
        // At 0.8 the boss is within one attack of the hero, and 17 blood means one hit leaves
        // exactly 16.
        SpiderBoss boss = Spider(0.8f, 17);
        Run(0.5f);
        hero.attack();
        Run(0.1f);
        Assert.Equal(16, boss.Blood);
        // No babies exist 3.5 s after the hit, yet nine exist by 10 s and the boss is back in
        // walk, so the spawning falls in that window.
        Run(3.5f);
        Assert.Equal(0, Count("baby(Clone)"));
        Run(6.5f);
        Assert.Equal(9, Count("baby(Clone)"));
        Assert.True(IsIn(boss, "walk"));
    }

    [Fact]
    public void SpiderBossDiesSavesItsPlaceAndLoadsDeadThere()
    {
        Ground(0, -2, 60);
        PlayerPlatformerController hero = Hero(0, 0);
        SpiderBoss boss = Spider(0.8f, 1);
        Run(0.5f);
        hero.attack();
        Run(0.1f);
        // Blood 1 makes one hit fatal: index 1 goes into Data.dieBoss, both legs and the body are
        // disabled and the x of 0.8 is stored under spiderBossX.
        Assert.Equal(0, boss.Blood);
        Assert.Equal(1, Data.dieBoss);
        Assert.False(boss.leg1.enabled || boss.leg2.enabled || boss.body.enabled);
        Assert.True(IsIn(boss, "die"));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("spiderBossX"), 1);

        // A new boss placed at x 10 with 20 blood must load at zero blood at the saved 0.8 with
        // its body off.
        SaveGame.SetDieBoss(1);
        SpiderBoss again = Spider(10, 20);
        Run(0.1f);
        Assert.Equal(0, again.Blood);
        Assert.Equal(0.8f, again.transform.position.x, 1);
        Assert.False(again.body.enabled);
    }

    /// <summary>
    /// Builds a KulouBoss at 230 with a 10 by 2 attack field and attack distance 1.5, a weapon box
    /// one unit to its left, two SpriteMeshInstance parts whose colour shows hits, a zhalan object
    /// at 214 starting in up, and a back sensor half a unit to its right.
    /// </summary>
    static KulouBoss Skeleton(int blood)
    {
        KulouBoss boss = Foe<KulouBoss>(230, -39.5f, blood);
        boss.gameObject.name = "kulouBoss";
        boss.GetComponent<Animator>().AddClip("attack", 1, true);
        boss.attackFieldx = 10;
        boss.attackFieldy = 2;
        boss.attackDistance = 1.5f;
        boss.attackCheck.SkillDiatance = 2;
        boss.RunSpeed = 3;
        boss.WalkSpeed = 1;
        boss.MovingDistance = 0;
        boss.weapon = Box(Child(boss.gameObject, "weapon", -1, 0), 1, 0.3f, true);
        boss.body = Box(Child(boss.gameObject, "body"), 0.8f, 1, true);
        boss.spriteMeshs = new[] { Child(boss.gameObject, "skull").AddComponent<SpriteMeshInstance>(), Child(boss.gameObject, "bones").AddComponent<SpriteMeshInstance>() };
        boss.zhalanAnimator = Animated(Show(Make("zhalan", 214, -38)), "up");
        GameObject back = Child(boss.gameObject, "back", 0.5f, 0);
        Box(back, 0.2f, 0.2f, true);
        boss.enemyBackHead = back.AddComponent<EnemyHead>();
        return Show(boss);
    }

    [Fact]
    public void SkeletonBossClosesTheGateChasesAttacksAndFlashesRedWhenHit()
    {
        Ground(225, -40, 40);
        PlayerPlatformerController hero = Hero(224, -39.49f);
        KulouBoss boss = Skeleton(30);
        boss.GetComponent<Animator>().AddClip("attack", 0.3f, true);
        Run(0.3f);
        // The hero already stands in the field, so within 0.3 s the zhalan animator is in down and
        // the boss has moved left of its start at 230.
        Assert.True(IsIn(boss.zhalanAnimator, "down"));
        Assert.True(boss.transform.position.x < 229.5f);

        // Frames are stepped until the boss enters attack, capped at five seconds of game time; it
        // must then be 0 to 1.5 right of the hero, matching its attack distance.
        while (!IsIn(boss, "attack") && Time.time < 5)
        {
            Engine.Frame(1f / 60);
        }
        Assert.InRange(boss.transform.position.x - 224, 0, 1.5f);

        hero.attack();
        Run(0.05f);
        Assert.Equal(29, boss.Blood);
        // One hit takes 30 to 29; the meshes turn pure red at once and are white again 0.1 s
        // later.
        Assert.All(boss.spriteMeshs, mesh => Assert.Equal((Color)new Color32(255, 0, 0, 255), mesh.color));
        Run(0.1f);
        Assert.All(boss.spriteMeshs, mesh => Assert.Equal(Color.white, mesh.color));
        hero.transform.position = new Vector3(216, -39.49f, 0);
        Run(0.25f);
        Assert.False(IsIn(boss, "attack"));
    }

    [Fact]
    public void SkeletonBossRagesAtBlood24WalksBackThenJumpsWithItsWeapon()
    {
        Ground(225, -40, 40);
        PlayerPlatformerController hero = Hero(224, -39.49f);
        // Starting at 25 beside the hero, one hit leaves 23, which crosses the 24 in the test
        // name.
        KulouBoss boss = Skeleton(25);
        boss.attackDistance = 0.5f;
        boss.transform.position = new Vector3(225, -39.49f, 0);
        Run(0.1f);
        hero.attack();
        Run(0.05f);
        Assert.Equal(23, boss.Blood);
        float x = boss.transform.position.x;
        Run(1.5f);
        // After the hit the boss moves away from the hero, more than two units right in 1.5 s.
        Assert.True(boss.transform.position.x > x + 2);

        bool jumped = false;
        while (!jumped && Time.time < 6)
        {
            Engine.Frame(1f / 60);
            // The jump counts only in jump_up with the weapon box on and the boss above -39.3,
            // clear of its standing height; frames step until then or six seconds.
            jumped = IsIn(boss, "jump_up") && boss.weapon.enabled && boss.transform.position.y > -39.3f;
        }
        Assert.True(jumped);
    }

    [Fact]
    public void SkeletonBossDiesOpensTheGateAndSavesItsPlace()
    {
        Ground(225, -40, 40);
        PlayerPlatformerController hero = Hero(224, -39.49f);
        KulouBoss boss = Skeleton(1);
        boss.transform.position = new Vector3(225, -39.49f, 0);
        Run(0.1f);
        hero.attack();
        Run(0.1f);
        // Index 2 is recorded, the zhalan animator returns to up, both boxes are off and the x is
        // stored under kulouBossX.
        Assert.Equal(2, Data.dieBoss);
        Assert.True(IsIn(boss, "die"));
        Assert.True(IsIn(boss.zhalanAnimator, "up"));
        Assert.False(boss.weapon.enabled || boss.body.enabled);
        Assert.Equal(boss.transform.position.x, PlayerPrefs.GetFloat("kulouBossX"), 1);
    }

    [Fact]
    public void BgmPlaysByRegionAndBossState()
    {
        GameObject hero = Make("hero", 0, 0, "Player");
        Body(hero);
        Box(hero, 0.6f, 1);
        Show(hero);
        GameObject cave = Trigger("cave", 200, -20, 100, 50);
        cave.AddComponent<AudioSource>();
        Bgm bgm = cave.AddComponent<Bgm>();
        bgm.Bgm1 = new AudioClip("Bgm1", 100);
        bgm.Bgm2 = new AudioClip("Bgm2", 100);
        bgm.Bgm3 = new AudioClip("Bgm3", 100);
        Show(bgm);
        AudioSource audio = cave.GetComponent<AudioSource>();
        // Moves the hero, lets 0.1 s pass and returns the clip name, or an empty string when
        // nothing plays.
        string Playing(float x, float y)
        {
            hero.transform.position = new Vector3(x, y, 0);
            Run(0.1f);
            return audio.isPlaying ? audio.clip.name : "";
        }
        // Bgm1 plays outside the cave, Bgm2 at 160 and Bgm3 at 200,-5 while the spider lives; once
        // SetDieBoss(1) marks it dead the same spot gives Bgm2, while 200,-40 still gives Bgm3.
        Assert.Equal("Bgm1", Playing(0, 0));
        Assert.Equal("Bgm2", Playing(160, -5));
        Assert.Equal("Bgm3", Playing(200, -5));
        SaveGame.SetDieBoss(1);
        Assert.Equal("Bgm2", Playing(200, -5));
        Assert.Equal("Bgm3", Playing(200, -40));
    }
}
