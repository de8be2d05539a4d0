/*
 * Exercises the ordinary enemy types with the hero placed to trigger or avoid them: Enemy patrol
 * and chase, its wall-sensing head, coin drops, spikes, a boss-flagged Enemy, the Kulou spawner
 * count, and the grass, flying, spider and dog enemies. Each test sets only the fields its case
 * needs on a Foe or a hand-built object. It then runs simulated time and asserts positions,
 * directions, blood, animator states and which named objects remain.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : World
{
    [Fact]
    public void EnemyPatrolsTurnsAndChasesTheHeroInsideItsField()
    {
        Ground(0, -2, 60);
        // At -20 the hero is far outside the 3 by 1 field, so at first the enemy only patrols.
        PlayerPlatformerController hero = Hero(-20, 0);
        Enemy enemy = Foe<Enemy>(0, -1.5f);
        enemy.WalkSpeed = 1;
        enemy.RunSpeed = 3;
        enemy.MovingDistance = 50;
        enemy.attackFieldx = 3;
        enemy.attackFieldy = 1;
        Show(enemy);
        // Within one second at walk speed 1 it has turned near -1, then walks right over 0.8 per
        // second, facing 1.
        Run(1);
        float turnedAt = enemy.transform.position.x;
        Assert.InRange(turnedAt, -1.1f, -0.8f);
        Run(1);
        Assert.True(enemy.transform.position.x > turnedAt + 0.8f);
        Assert.Equal(1, enemy.direction);

        // The hero 2.5 to its left is inside attackFieldx 3, so it turns to -1 and covers over 0.5
        // in 0.2 s, more than the 0.2 that walk speed 1 would give, which points to run speed 3.
        hero.transform.position = enemy.transform.position + new Vector3(-2.5f, 0, 0);
        float x = enemy.transform.position.x;
        Run(0.2f);
        Assert.Equal(-1, enemy.direction);
        Assert.True(enemy.transform.position.x < x - 0.5f);
    }

    [Fact]
    public void EnemyHeadTurnsTheEnemyAtAWall()
    {
        Ground(0, -2, 60);
        // This ground piece at -2 stands up as a wall on the enemy's left, on the side where the
        // head sensor sits.
        Ground(-2, 2, 1, 4);
        Hero(-20, 0);
        Enemy enemy = Foe<Enemy>(0, -1.5f);
        enemy.WalkSpeed = 1;
        enemy.MovingDistance = 0;
        GameObject head = Child(enemy.gameObject, "head", -0.5f, 0);
        Box(head, 0.2f, 0.2f, true);
        enemy.enemyHead = head.AddComponent<EnemyHead>();
        Show(enemy);
        // With MovingDistance 0 only the wall can turn it, so it faces 1, moves right and the head
        // no longer reports the wall.
        Run(1.5f);
        Assert.Equal(1, enemy.direction);
        float x = enemy.transform.position.x;
        Run(0.5f);
        Assert.True(enemy.transform.position.x > x + 0.3f);
        Assert.False(enemy.enemyHead.headToWall);
    }

    [Fact]
    public void AKilledEnemyDropsMinToMaxCoinsAndSpikesKillWithoutCoins()
    {
        Ground(0, -2, 60);
        PlayerPlatformerController hero = Hero(0, 0);
        // Blood 1 makes one hit fatal; the object is removed, die_blood appears and between
        // minJinbiNum and maxJinbiNum coins lie around.
        Enemy enemy = Foe<Enemy>(0.8f, -1.5f, 1);
        enemy.minJinbiNum = 2;
        enemy.maxJinbiNum = 4;
        Show(enemy);
        Enemy spiked = Foe<Enemy>(10, -1.5f);
        spiked.gameObject.name = "spiked";
        Show(spiked);
        Run(0.5f);
        hero.attack();
        Run(0.1f);
        Assert.Null(GameObject.Find("enemy"));
        Assert.NotNull(GameObject.Find("die_blood(Clone)"));
        Assert.InRange(Object.FindObjectsOfType<Jinbi>().Length, 2, 4);

        int coins = Object.FindObjectsOfType<Jinbi>().Length;
        // The DiCi trigger at the second enemy's spot kills it without adding any coin.
        Show(Trigger("DiCi", 10, -1.5f));
        Run(0.1f);
        Assert.Null(GameObject.Find("spiked"));
        Assert.Equal(coins, Object.FindObjectsOfType<Jinbi>().Length);
    }

    [Fact]
    public void ABossEnemyKilledByAHitStaysDyingAndDropsItsCoinsOnce()
    {
        Ground(0, -2, 60);
        PlayerPlatformerController hero = Hero(0, 0);
        Enemy boss = Foe<Enemy>(0.8f, -1.5f, 1);
        // With isBoss set the body stays in die; a second hit on it does not drop again, so loose
        // and collected coins total exactly 2.
        boss.isBoss = true;
        boss.isCanBack = false;
        boss.minJinbiNum = boss.maxJinbiNum = 2;
        Show(boss);
        Run(0.5f);
        hero.attack();
        Run(0.5f);
        Assert.True(IsIn(boss, "die"));
        hero.attack();
        Run(0.5f);
        Assert.NotNull(GameObject.Find("enemy"));
        Assert.Equal(2, Object.FindObjectsOfType<Jinbi>().Length + Data.money);
    }

    [Fact]
    public void AKilledKulouLowersTheSpawnersEnemyCount()
    {
        // The static count starts at 6 and the kill must lower it to 5.
        Leve1_CreateEnemy.enemyNum = 6;
        Ground(0, -2, 60);
        PlayerPlatformerController hero = Hero(0, 0);
        Kulou kulou = Show(KulouOn(Make("kulou", 0.8f, -1.5f)));
        Run(0.5f);
        // The hero 0.8 away puts the Kulou into kulou_attack; its death then leaves exactly two
        // coins.
        Assert.True(IsIn(kulou, "kulou_attack"));

        hero.attack();
        Run(0.1f);
        Assert.Null(GameObject.Find("kulou"));
        Assert.Equal(5, Leve1_CreateEnemy.enemyNum);
        Assert.Equal(2, Object.FindObjectsOfType<Jinbi>().Length);
    }

    [Fact]
    public void GrassMonsterShootsAPetalTowardTheHero()
    {
        Ground(0, -2, 60);
        Hero(-2, -1.49f);
        GrassMonster monster = Foe<GrassMonster>(0, -1.5f);
        monster.attackFieldx = 3;
        monster.attackFieldy = 1;
        monster.Bullet = Prefab("petal");
        monster.Bullet.AddComponent<PetalBullet>();
        Show(monster);
        // The petal appears only between 0.7 and 0.9 s; 0.1 s later it is left of -0.3, heading
        // for the hero at -2, with a y rotation of 180.
        Run(0.7f);
        Assert.Null(GameObject.Find("petal(Clone)"));
        Run(0.2f);
        Transform petal = GameObject.Find("petal(Clone)").transform;
        Run(0.1f);
        Assert.True(petal.position.x < -0.3f);
        Assert.Equal(180, petal.localEulerAngles.y, 1);
    }

    [Fact]
    public void FlyEnemyFliesAtAHeroInsideItsRange()
    {
        Hero(3, -1);
        GameObject body = Make("fly", 0, 0);
        Animated(body);
        FlyEnemy fly = body.AddComponent<FlyEnemy>();
        fly.attackCheck = Child(body, "AttackCheck").AddComponent<AttackCheck>();
        fly.speed = 2;
        fly.attackDistance = 16;
        Show(fly);
        // At speed 2 for 0.5 s it covers about one unit of the roughly 3.16 to the hero, ending 2
        // to 2.4 away while facing 1.
        Run(0.5f);
        Assert.Equal(1, fly.direction);
        Assert.InRange(Vector2.Distance(fly.transform.position, new Vector2(3, -1)), 2, 2.4f);
    }

    [Fact]
    public void SpiderMovesDownThenUpAndTakesMeleeAndFireballHits()
    {
        Ground(0, -1.5f, 10);
        PlayerPlatformerController hero = Hero(0, -0.99f);
        GameObject body = Make("spider", 0.8f, 0);
        Box(body, 0.5f, 0.5f);
        EnemySpider spider = body.AddComponent<EnemySpider>();
        spider.attackCheck = Child(body, "AttackCheck").AddComponent<AttackCheck>();
        spider.MovingDistance = 49;
        spider.Blood = 2;
        spider.haveGemstone = true;
        spider.line = Show(Make("line"));
        spider.die_blood = Particles("die_blood");
        spider.attack_blood = Particles("attack_blood");
        spider.attackEffects = EffectPrefab();
        spider.jinbi = CoinPrefab();
        spider.gemstone = CoinPrefab(2);
        Show(spider);
        // The spider descends from 0 to -0.5 in the first second; after a melee hit it has 1 blood
        // and has climbed to near -0.25.
        Run(1);
        Assert.Equal(-0.5f, spider.transform.position.y, 1);
        hero.attack();
        Run(0.5f);
        Assert.Equal(1, spider.Blood);
        Assert.Equal(-0.25f, spider.transform.position.y, 1);

        // A bare trigger named FireBall at the spider's height kills it, removes its line and,
        // since haveGemstone is set, leaves a gem clone.
        GameObject ball = Trigger("FireBall", 0.8f, spider.transform.position.y, 0.3f, 0.3f);
        Body(ball);
        Show(ball);
        Run(0.05f);
        Assert.Null(GameObject.Find("spider"));
        Assert.Null(GameObject.Find("line"));
        Assert.NotNull(GameObject.Find("gem(Clone)"));
    }

    [Fact]
    public void DogWalksAndTurnsEvery401Frames()
    {
        GameObject body = Make("dog");
        body.AddComponent<SpriteRenderer>();
        dog walker = Show(body.AddComponent<dog>());
        // The dog walks left at 1/120 per frame, half a unit per second; after 420 frames it has
        // gone 400 frames left to -3.33 and 20 back, ending flipped at -3.17.
        Run(1);
        Assert.Equal(-0.5f, walker.transform.position.x, 1);
        Run(6);
        Assert.True(walker.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-400 / 120f + 20 / 120f, walker.transform.position.x, 2);
    }
}
