/*
 * Covers the hero controller: landing, walking, jumping, equipment chosen with Wear, wall holding,
 * Android touch input, one-way land, floating wood, damage with invincibility, water and revive,
 * and death with its dialog. Input is driven through Input.SetAxis, Press and Release, or the
 * controller's setMove and setJump on Android. State is read from the transform, the Animator's
 * grounded and velocityX values and the shared Data fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroTests : World
{
    static bool Grounded(PlayerPlatformerController hero) => hero.GetComponent<Animator>().GetBool("grounded");

    static float Y(PlayerPlatformerController hero) => hero.transform.position.y;

    [Fact]
    public void HeroLandsWalksFlipsAndJumpsOnce()
    {
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        // Dropped from 0, the hero comes to rest grounded at -1.49 and leaves a chenTu effect.
        Run(1);
        Assert.True(Grounded(hero));
        Assert.Equal(-1.49f, Y(hero), 2);
        Assert.NotNull(GameObject.Find("chenTu(Clone)"));

        // Full left input for one second moves it 6.5 to 7.3 left; velocityX reads 1, a magnitude,
        // while flipX and Data.direction -1 record the facing.
        Input.SetAxis("Horizontal", -1);
        Run(1);
        Assert.InRange(hero.transform.position.x, -7.3f, -6.5f);
        Assert.Equal(1, hero.GetComponent<Animator>().GetFloat("velocityX"), 2);
        Assert.True(hero.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-1, Data.direction);

        Input.SetAxis("Horizontal", 0);
        Input.Press("Jump");
        Run(0.25f);
        float peak = Y(hero);
        Assert.True(peak > -1);
        // Releasing and pressing Jump again in the air must not lift the hero, so without shoes
        // there is only one jump.
        Input.Release("Jump");
        Run(0.05f);
        Input.Press("Jump");
        Run(0.1f);
        Assert.True(Y(hero) < peak);
    }

    [Fact]
    public void WithNoStoredPositionTheHeroKeepsItsPlaceInTheScene()
    {
        PlayerPlatformerController hero = Hero(3, 1);
        // Zero in both stored coordinates counts as no stored position, so the scene x of 3 stays.
        Data.heroX = Data.heroY = 0;
        Engine.Frame(1f / 60);
        Assert.Equal(3, hero.transform.position.x);
    }

    [Fact]
    public void FlyShoesGiveASecondJump()
    {
        // With Wear(2) the same release-and-press in the air now raises the hero.
        Wear(2);
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        Run(1);
        Input.Press("Jump");
        Run(0.25f);
        Input.Release("Jump");
        Run(0.05f);
        float before = Y(hero);
        Input.Press("Jump");
        Run(0.1f);
        Assert.True(Y(hero) > before);
    }

    [Fact]
    public void PickaxeHoldsTheHeroOnAClimbableWallWithSmoke()
    {
        Wear(1);
        // A kinematic CanClimpWall trigger, 1 wide and 20 tall, touches the hero; with Wear(1) it
        // only slides to between -1 and 0 in 0.5 s, with smoke.
        Show(Trigger("CanClimpWall", 0.5f, 0, 1, 20).AddComponent<Rigidbody2D>()).isKinematic = true;
        PlayerPlatformerController hero = Hero(0, 0);
        Run(0.5f);
        Assert.InRange(Y(hero), -1, 0);
        Assert.NotNull(GameObject.Find("smoke(Clone)"));
    }

    [Fact]
    public void WithoutThePickaxeTheWallDoesNotHold()
    {
        // The same wall without Wear(1) lets the hero fall below -2 with no smoke.
        Show(Trigger("CanClimpWall", 0.5f, 0, 1, 20).AddComponent<Rigidbody2D>()).isKinematic = true;
        PlayerPlatformerController hero = Hero(0, 0);
        Run(0.5f);
        Assert.True(Y(hero) < -2);
        Assert.Null(GameObject.Find("smoke(Clone)"));
    }

    [Fact]
    public void OnAndroidTheTouchButtonsMoveAndJump()
    {
        // On Android, setMove and setJump drive the hero in place of the axis and button.
        Application.platform = RuntimePlatform.Android;
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        Run(1);
        hero.setMove(1);
        hero.setJump(true);
        Run(0.2f);
        Assert.True(Y(hero) > -1.2f);
        Assert.True(hero.transform.position.x > 1);
    }

    [Fact]
    public void LandHoldsFromAboveOnly()
    {
        Ground(0, -3, 40);
        // The lower land at -1.8 sits just above a hero starting at -2.4, so a jump must pass up
        // through it to peak above -2.2.
        GameObject platform = Make("land", 0, -1.8f);
        Box(platform, 4, 0.2f);
        Show(platform.AddComponent<Land>());
        GameObject high = Make("land", 10, 0);
        Box(high, 4, 0.2f);
        Show(high.AddComponent<Land>());
        PlayerPlatformerController hero = Hero(0, -2.4f);
        Run(0.5f);
        Input.Press("Jump");
        float peak = Y(hero);
        // Tracks the highest point over 20 frames, since the hero may already be falling by the
        // last one.
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame(1f / 60);
            peak = System.Math.Max(peak, Y(hero));
        }
        Assert.True(peak > -2.2f);

        // Dropped at 10,2 onto the high land at 0, the hero must stop on top at 0.61.
        hero.transform.position = new Vector3(10, 2, 0);
        Run(1);
        Assert.Equal(0.61f, Y(hero), 2);
    }

    [Fact]
    public void FloatWoodCarriesAStandingHero()
    {
        GameObject wood = Make("floatWood", 0, -2, "floatWood");
        Box(wood, 3, 1);
        Box(wood, 3, 1.4f, true);
        FloatWood floatWood = wood.AddComponent<FloatWood>();
        // With frond set the wood moves right and carries the standing hero past 1.2 in two
        // seconds, grounded at about -0.99, with maxSpeed reading 5.
        floatWood.frond = true;
        Show(floatWood);
        PlayerPlatformerController hero = Hero(0, 0);
        Run(2);
        Assert.True(hero.transform.position.x > 1.2f);
        Assert.True(Grounded(hero));
        Assert.Equal(-0.99f, Y(hero), 1);
        Assert.Equal(5, hero.maxSpeed);
    }

    [Fact]
    public void AnEnemyCostsOneBleedThenTwoSecondsOfInvincibility()
    {
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        Run(1);
        // A large trigger named Enemy overlaps the grounded hero; one touch takes bleed from 5 to
        // 4, knocks the hero up and hides bleeds[4] while bleeds[3] still shows.
        Show(Trigger("Enemy", 0, -1.5f, 6, 3));
        Run(0.1f);
        Assert.Equal(4, Data.bleed);
        Assert.True(Y(hero) > -1.4f);
        Assert.True(hero.bleeds[3].activeSelf);
        Assert.False(hero.bleeds[4].activeSelf);

        // Still inside the trigger, no further damage lands within 1.9 s; by 2.3 s the next touch
        // brings bleed to 3.
        Run(1.8f);
        Assert.Equal(4, Data.bleed);
        Run(0.4f);
        Assert.Equal(3, Data.bleed);
        Assert.False(hero.bleeds[3].activeSelf);
    }

    [Fact]
    public void WaterCostsOneAndReturnsTheHeroToTheRevivePoint()
    {
        Ground(0, -2, 40);
        // The revive trigger at the hero's start stores -3,-1.5 into Data.revivepPosition.
        Show(Trigger("revive", -3, -1.5f).AddComponent<RevivePosition>());
        PlayerPlatformerController hero = Hero(-3, 0);
        Show(Trigger("water", 3, -1.5f));
        Run(1);
        Assert.Equal(new Vector2(-3, -1.5f), Data.revivepPosition);

        Input.SetAxis("Horizontal", 1);
        // The hero walks right until the water takes a bleed, capped at five seconds; 0.35 s after
        // stopping it is back at x -3.
        while (Data.bleed == 5 && Time.time < 5)
        {
            Engine.Frame(1f / 60);
        }
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(4, Data.bleed);
        Run(0.35f);
        Assert.Equal(-3, hero.transform.position.x, 1);
    }

    [Fact]
    public void AtBleedZeroOnTheGroundTheHeroDiesAndTheDialogOpens()
    {
        // With bleed 0 from the start the hero is not yet dead at 0.3 s but is by 1 s and in die,
        // and the dialog background appears 0.75 s later with die_dialog_in and the expected text.
        Data.bleed = 0;
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        ShowDieDialog show = Make("dieDialog").AddComponent<ShowDieDialog>();
        show.controller = hero;
        show.dieDialogAnimation = Animated(new GameObject("dialog"));
        show.bg_canvas = new GameObject("bg");
        show.dialogText = new GameObject("text").AddComponent<Text>();
        Show(show);
        Run(0.3f);
        Assert.False(hero.isDied);

        Run(0.7f);
        Assert.True(hero.isDied);
        Assert.True(IsIn(hero, "die"));
        Assert.False(show.bg_canvas.activeSelf);
        Run(0.75f);
        Assert.True(show.bg_canvas.activeSelf);
        Assert.True(IsIn(show.dieDialogAnimation, "die_dialog_in"));
        Assert.Equal("立即复活", show.dialogText.text);
    }
}
