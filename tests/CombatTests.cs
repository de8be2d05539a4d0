/*
 * Covers the hero's melee and fireball attacks and the magic bar. Melee tests put enemies 0.8 to
 * either side and check blood, the effect and knockback, while AttackCheckConeEdges moves a bare
 * AttackCheck around the origin to pin down the hit shape. The fireball tests build a prefab that
 * carries its own blast prefab and follow the clone by name until it explodes. Data.magic and
 * Data.direction are set directly to choose each case.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : World
{
    [Fact]
    public void KeyJHitsAnEnemyInTheConeWhichBleedsShowsTheEffectAndIsPushedBack()
    {
        Ground(0, -2, 40);
        Hero(0, 0);
        Enemy enemy = Show(Foe<Enemy>(0.8f, -1.5f));
        Run(1);
        float x = enemy.transform.position.x;

        // Tap sets isAttack at once; two frames later the enemy is down from 3 to 2 with the
        // effect shown, and a quarter second on the flag is clear and the enemy is pushed over 0.3
        // right.
        Tap("j");
        Assert.True(PlayerPlatformerController.isAttack);
        Run(2f / 60);
        Assert.Equal(2, enemy.Blood);
        Assert.NotNull(GameObject.Find("attackEffects(Clone)"));
        Run(0.25f);
        Assert.False(PlayerPlatformerController.isAttack);
        Assert.True(enemy.transform.position.x > x + 0.3f);
    }

    [Fact]
    public void AHitBehindTheHeroMissesAndTheEnergySwordFillsMagicUpTo200()
    {
        // With Wear(3) and magic at 198 a single hit must reach 200, the ceiling the test name
        // gives, while the enemy behind keeps all 3 blood.
        Wear(3);
        Data.magic = 198;
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        Enemy behind = Show(Foe<Enemy>(-0.8f, -1.5f));
        Enemy ahead = Show(Foe<Enemy>(0.8f, -1.5f));
        Run(1);
        hero.attack();
        Run(0.1f);
        Assert.Equal(3, behind.Blood);
        Assert.Equal(2, ahead.Blood);
        Assert.Equal(200, Data.magic);
    }

    [Fact]
    public void AttackCheckConeEdges()
    {
        Show(Make("hero"));
        AttackCheck check = Show(Make("check").AddComponent<AttackCheck>());
        // Places the checker at a polar position around the hero at the origin and steps one frame
        // so isAttacked is refreshed.
        void At(float degrees, float distance)
        {
            float radians = degrees * Mathf.PI / 180;
            check.transform.position = new Vector3(distance * (float)System.Math.Cos(radians), distance * (float)System.Math.Sin(radians), 0);
            Engine.Frame(1f / 60);
        }
        // The cases bound the cone: at 0.9, 59 degrees either side hits and 61 misses; 1.01
        // straight ahead misses; with Data.direction -1 the cone points left so 180 degrees hits.
        At(59, 0.9f);
        Assert.True(check.isAttacked);
        At(-59, 0.9f);
        Assert.True(check.isAttacked);
        At(61, 0.9f);
        Assert.False(check.isAttacked);
        At(0, 1.01f);
        Assert.False(check.isAttacked);
        Data.direction = -1;
        At(180, 0.9f);
        Assert.True(check.isAttacked);
    }

    /// <summary>
    /// The ball gets a body and a 0.4 box, and its blast prefab gets a 0.4 s fireBallBlast clip and
    /// a FireballBlast; the blast clone is expected gone within 0.5 s.
    /// </summary>
    static GameObject FireBallPrefab()
    {
        GameObject fireBall = Prefab("FireBall", "FireBall");
        Body(fireBall);
        Box(fireBall, 0.4f, 0.4f, true);
        FireBall ball = fireBall.AddComponent<FireBall>();
        ball.FireBallBlast = Prefab("blast");
        Animated(ball.FireBallBlast, "fireBallBlast").AddClip("fireBallBlast", 0.4f);
        ball.FireBallBlast.AddComponent<FireballBlast>();
        return fireBall;
    }

    [Fact]
    public void KeyKLaunchesAFireballThatBlastsOnAnEnemy()
    {
        Data.magic = 50;
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        hero.gameObject.AddComponent<Hero_jineng>().FireBall = FireBallPrefab();
        Enemy enemy = Show(Foe<Enemy>(4, -1.5f));
        Run(1);

        // Tap k costs 40 magic, 50 to 10; the ball is between 1 and 3 after 0.2 s, and by 0.5 s it
        // has reached the enemy at 4, leaving a blast and the enemy at 2.
        Tap("k");
        Assert.Equal(10, Data.magic);
        Run(0.2f);
        Assert.InRange(GameObject.Find("FireBall(Clone)").transform.position.x, 1, 3);
        Run(0.3f);
        Assert.Null(GameObject.Find("FireBall(Clone)"));
        Assert.NotNull(GameObject.Find("blast(Clone)"));
        Assert.Equal(2, enemy.Blood);
        Run(0.5f);
        Assert.Null(GameObject.Find("blast(Clone)"));
    }

    [Fact]
    public void WithoutEnoughMagicNoFireballAndFacingLeftItFliesLeftIntoTheGround()
    {
        Data.magic = 39;
        Ground(0, -2, 40);
        // This second ground piece at -5 is the wall the left-flying ball meets.
        Ground(-5, 5, 1, 10);
        Hero_jineng skill = Make("hero").AddComponent<Hero_jineng>();
        skill.FireBall = FireBallPrefab();
        Show(skill);
        // 39 is below the 40 cost, so no ball appears; at exactly 40 it fires, and with direction
        // -1 it flies left past -1.
        skill.LaunchFireBallL();
        Run(0.1f);
        Assert.Null(GameObject.Find("FireBall(Clone)"));

        Data.magic = 40;
        Data.direction = -1;
        skill.LaunchFireBallL();
        Run(0.2f);
        Assert.True(GameObject.Find("FireBall(Clone)").transform.position.x < -1);
        Run(0.4f);
        Assert.Null(GameObject.Find("FireBall(Clone)"));
        Assert.NotNull(GameObject.Find("blast(Clone)"));
    }

    [Fact]
    public void MagicBarStepsTowardMagicAndShowsOnlyWithTheEnergySword()
    {
        Data.magic = 10;
        GameObject button = Show(Make("Button_fireball"));
        GameObject ui = Make("MagicUi");
        GameObject bar = new GameObject("bar", typeof(RectTransform));
        bar.transform.parent = ui.transform;
        MagicUi magic = ui.AddComponent<MagicUi>();
        magic.magicImage = bar.AddComponent<Image>();
        Show(magic);
        Engine.Frame(1f / 60);
        // For magic 10 the width is 20.6, 2.06 per point, and the bar and Button_fireball stay
        // hidden without Wear(3).
        Assert.Equal(20.6f, bar.GetComponent<RectTransform>().sizeDelta.x, 3);
        Assert.False(bar.activeSelf);
        Assert.False(button.activeSelf);

        Data.magic = 20;
        Wear(3);
        Run(0.1f);
        // With magic raised to 20 the width after 0.1 s is only 15 points' worth, so the bar steps
        // toward the value over frames.
        Assert.Equal(15 * 2.06f, bar.GetComponent<RectTransform>().sizeDelta.x, 3);
        Assert.True(bar.activeSelf);
        Assert.True(button.activeSelf);
    }
}
